/*
 * Drives each unit skill through the same clicks a player makes, then checks the board, the
 * happiness total, the skill's cooldown, the floating text and the status message. Every test
 * starts with Match and Clear, places units and resources with Put and Drop, and waits briefly
 * before acting. It then casts through Cast, which selects the unit's tile and presses a skill
 * slot button. Recharge lets a test cast the same skill again right after a cooldown failure, so
 * it can reach the skill's other refusal message. Each test ends with NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Kit;

// Each skill cast from its card as a player does: its effect, its cooldown, and the message when it
// can't be cast. Row 0 has no music and no buildings; the tiles next to the karaoke machine have music.
public class SkillTests
{
    /// <summary>
    /// These texts are compared exactly against Message, so a wording change in the game fails
    /// every test that uses them.
    /// </summary>
    const string CooldownMessage = "Cooldown on that one's not ready yet. Wait a few turns, or pick up some soda!";
    const string MusicMessage = "You can only cast that one ON THE DANCE FLOOR!";
    const string SilenceMessage = "It's too loud to cast that here. Move away from the speaker maybe!";

    /// <summary>
    /// Slot is 1-based to match the "SkillSlot1"/"SkillSlot2" button names, while skills is
    /// 0-based, so slot 2 is skills[1]. The float position is truncated to the int tile used by
    /// Click, and the Step wait lets the selection take effect before the button is pressed.
    /// </summary>
    static void Cast(Unit u, int slot = 1)
    {
        Player.Click((int)u.GetPosition().x, (int)u.GetPosition().y);
        Player.Wait(Player.Step);
        Player.Press("SkillSlot" + slot, "ClickButton");
    }

    /// <summary>
    /// After this key press every test expects the next cast to get past the cooldown check.
    /// </summary>
    static void Recharge()
    {
        Player.Key(KeyCode.C);
        Player.Wait(Player.Step);
    }

    /// <summary>
    /// Clicking (KaraokeX, 5) picks the karaoke machine in the Work It test, so (KaraokeX, 4), used
    /// below for music tiles, is the tile directly under it.
    /// </summary>
    static int KaraokeX => (int)Gc.theKaraokeMachine.GetPosition().x;

    [Fact]
    public void BroughtChipsDropsChipsOrSodasOnTheFreeNeighbours()
    {
        var gc = Match();
        Clear();
        Unit horsey = Put("Horsey", 2, 0);
        // The soda fills one neighbour of (2, 0), so chips land only on (1, 0) and (2, 1), and the
        // soda is left in place.
        Drop("soda", 3, 0);
        Player.Wait(0.1f);
        int happiness = gc.happiness;
        Cast(horsey);
        Player.Wait(0.6f);
        Assert.Equal("chips", At(2, 1).GetResource().name);
        Assert.Equal("chips", At(1, 0).GetResource().name);
        Assert.Equal("soda", At(3, 0).GetResource().name);
        // Each successful cast checked in these tests adds 1 on top of its own gain; for this
        // skill that 1 is the whole change.
        Assert.Equal(happiness + 1, gc.happiness);
        Assert.Equal(3, horsey.skills[0].cooldown);
        Assert.Contains("I brought some CHIPS!", TextEvents);
        Assert.Equal(GameMode.playerTurn, gc.currentMode);
        Cast(horsey);
        Assert.Equal(CooldownMessage, Message);
        // After recharging, the neighbours hold the two chips and the soda, so the cast is refused
        // with the no-room message. The turn count stays at 1 because casting and recharging don't
        // end the turn.
        Recharge();
        Cast(horsey);
        Assert.Equal("Nowhere to drop those yummy chips!", Message);
        Assert.Equal(1, gc.turnCount);

        // Blake's left neighbour (3, 0) holds the soda, so sodas go only to (5, 0) and (4, 1).
        Unit blake = Put("Blake", 4, 0);
        Player.Wait(0.1f);
        Cast(blake);
        Player.Wait(0.6f);
        Assert.Equal("soda", At(5, 0).GetResource().name);
        Assert.Equal("soda", At(4, 1).GetResource().name);
        Assert.Contains("Whoooo wants SODAAAAAA!?", TextEvents);
        // A tile by the speaker refuses this skill with the silence message rather than the music
        // one.
        Unit loud = Put("Blake", KaraokeX, 4);
        Player.Wait(0.1f);
        Cast(loud);
        Assert.Equal(SilenceMessage, Message);
        NoErrors();
    }

    [Fact]
    public void ChipHellfireStartsChargedUpThenFillsEveryEmptyTileWithChips()
    {
        var gc = Match();
        Clear();
        Unit queen = Put("queen", 2, 0);
        Player.Wait(0.1f);
        // This skill starts with a full cooldown, so it fails before any recharge has happened.
        Cast(queen);
        Assert.Equal(CooldownMessage, Message);
        Recharge();
        // The free tiles are counted after the recharge and just before the cast, so the chip
        // count must equal exactly that number. The 4-second wait covers the fill.
        int empty = gc.map.GetAllUnoccupiedTiles().Count;
        Cast(queen);
        Player.Wait(4);
        Assert.Equal(empty, Count("chips"));
        Assert.Empty(gc.map.GetAllUnoccupiedTiles());
        Assert.Equal(5, queen.skills[0].cooldown);
        Assert.Equal(GameMode.playerTurn, gc.currentMode);
        NoErrors();
    }

    [Fact]
    public void EatSnacksEatsTheSnacksOnTheRow()
    {
        var gc = Match();
        Clear();
        Unit rook = Put("Rook", 0, 0);
        Drop("chips", 2, 0);
        Drop("soda", 4, 0);
        // These chips sit on row 1, off the rook's row, so they must survive the cast.
        Drop("chips", 3, 1);
        Player.Wait(0.1f);
        int happiness = gc.happiness;
        Cast(rook, 2);
        Player.Wait(1);
        Assert.False(At(2, 0).HasResource() || At(4, 0).HasResource());
        Assert.True(At(3, 1).HasResource());
        // Worked total: one chips and one soda eaten on row 0 give 6 + 6, plus the 1 per cast.
        Assert.Equal(happiness + 6 + 6 + 1, gc.happiness);
        Assert.Equal(2, rook.skills[1].cooldown);
        Assert.Contains("gobble gobble gobble", TextEvents);
        Cast(rook, 2);
        Assert.Equal(CooldownMessage, Message);
        Recharge();
        Cast(rook, 2);
        Assert.Equal("There's no snacks on this row to munch!! Blah!", Message);
        NoErrors();
    }

    [Fact]
    public void KissRechargesTheOneNeighbourInSilence()
    {
        var gc = Match();
        Clear();
        Unit bunny = Put("Bunny", 2, 0);
        Unit horsey = Put("Horsey", 3, 0);
        Player.Wait(0.1f);
        // Filling Horsey's cooldown first makes the kiss's reset to 0 observable.
        horsey.skills[0].FillCooldown();
        int happiness = gc.happiness;
        Cast(bunny);
        Assert.Equal(GameMode.skillMode, gc.currentMode);
        Assert.Equal("Choose where to use the Kiss ability!", Message);
        // Only the unit tile is offered. The empty neighbours (1, 0) and (2, 1) are not
        // highlighted.
        Assert.Equal(new[] { new Vector2(3, 0) }, gc.map.newGrid.Cast<Tile>().Where(t => t.selectionBoxGraphic_Building.activeSelf).Select(t => t.GetPosition()));
        Player.Click(3, 0);
        Player.Wait(0.1f);
        Assert.Equal(0, horsey.skills[0].cooldown);
        Assert.Equal(happiness + 2 + 1, gc.happiness);
        Assert.Equal(2, bunny.skills[0].cooldown);
        Assert.Contains("kisssss", TextEvents);
        Cast(bunny);
        Assert.Equal(CooldownMessage, Message);
        Recharge();
        // The King gives the bunny a second unit neighbour, and the test expects the same "no one"
        // refusal as with none.
        Put("King", 1, 0);
        Player.Wait(0.1f);
        Cast(bunny);
        Assert.Equal("No one around to kiss!!!! So sad!", Message);
        Unit loud = Put("Bunny", KaraokeX, 4);
        Player.Wait(0.1f);
        Cast(loud);
        Assert.Equal(SilenceMessage, Message);
        NoErrors();
    }

    [Fact]
    public void DanceWithSomebodyNeedsTheDanceFloorAndExactlyOneNeighbour()
    {
        var gc = Match();
        Clear();
        int x = KaraokeX;
        Unit horsey = Put("Horsey", x, 4);
        // A single King on the left is the exactly-one-neighbour case on a music tile, worth 4 +
        // 1.
        Put("King", x - 1, 4);
        Player.Wait(0.1f);
        int happiness = gc.happiness;
        Cast(horsey, 2);
        Player.Wait(0.1f);
        Assert.Equal(happiness + 4 + 1, gc.happiness);
        Assert.Equal(2, horsey.skills[1].cooldown);
        Assert.Contains("Dance Dance Dance", TextEvents);
        Assert.Contains(AudioSource.played, c => c.name == "odette");
        Cast(horsey, 2);
        Assert.Equal(CooldownMessage, Message);
        Recharge();
        // The Rook on the right makes two neighbours, which triggers the exactly-one refusal.
        Put("Rook", x + 1, 4);
        Player.Wait(0.1f);
        Cast(horsey, 2);
        Assert.Equal("You gotta be next to EXACTLY ONE unit to cast that one, Bub!", Message);
        // Row 0 has no music, so even with exactly one neighbour the cast fails on the dance-floor
        // rule. The unchanged happiness shows that failed casts add nothing.
        Unit quiet = Put("Horsey", 2, 0);
        Put("King", 3, 0);
        Player.Wait(0.1f);
        Cast(quiet, 2);
        Assert.Equal(MusicMessage, Message);
        Assert.Equal(happiness + 4 + 1, gc.happiness);
        NoErrors();
    }

    [Fact]
    public void InspireRechargesTheNeighbourThePlayerPicks()
    {
        var gc = Match();
        Clear();
        Unit pony = Put("Ponyboy", 2, 0);
        Unit rook = Put("Rook", 2, 1);
        Player.Wait(0.1f);
        rook.skills[0].FillCooldown();
        rook.skills[1].FillCooldown();
        int happiness = gc.happiness;
        Cast(pony);
        // Clicking a tile that isn't highlighted drops out of targeting and returns to playerTurn
        // without casting.
        Player.Click(4, 4);
        Assert.Equal(GameMode.playerTurn, gc.currentMode);
        Cast(pony);
        Assert.Equal("Choose where to use the Inspire ability!", Message);
        // The caster's own tile is not offered as a target, only the neighbouring unit.
        Assert.True(At(2, 1).selectionBoxGraphic_Building.activeSelf);
        Assert.False(At(2, 0).selectionBoxGraphic_Building.activeSelf);
        Player.Click(2, 1);
        Player.Wait(0.1f);
        // Both of the Rook's skills were filled earlier, and both end at 0.
        Assert.Equal(new[] { 0, 0 }, rook.skills.Select(s => s.cooldown));
        Assert.Equal(happiness + 2 + 1, gc.happiness);
        Assert.Equal(3, pony.skills[0].cooldown);
        Assert.Contains("DAZZLING!", TextEvents);
        Cast(pony);
        Assert.Equal(CooldownMessage, Message);
        Recharge();
        // With the only neighbour gone, the cast goes straight back to playerTurn with nothing
        // highlighted.
        rook.KillMe();
        Player.Wait(0.1f);
        Cast(pony);
        Assert.Equal(GameMode.playerTurn, gc.currentMode);
        Assert.DoesNotContain(gc.map.newGrid.Cast<Tile>(), t => t.selectionBoxGraphic_Building.activeSelf);
        NoErrors();
    }

    [Fact]
    public void InviteAFriendBringsGuestsWhoDontRepeatWhileRowZeroHasRoom()
    {
        var gc = Match();
        Clear();
        Unit king = Put("King", 0, 0);
        Player.Wait(0.1f);
        var invited = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 3; i++)
        {
            // Recharge runs before every cast except the first, so all three casts get past the
            // cooldown check.
            if (i > 0) Recharge();
            Cast(king);
            Player.Wait(0.6f);
            // The newest guest is taken as the last Unit in allWorldObjects, which assumes new
            // guests are appended at the end.
            invited.Add(gc.allWorldObjects.Last(w => w.GetComponent<Unit>()).name);
        }
        Assert.Equal(3, invited.Distinct().Count());
        Assert.All(invited, n => Assert.Contains(n, new[] { "Bunny", "Ponyboy", "Bee", "Blake", "Jacy" }));
        // Worked count: the three guests take three of the four tiles (1..4, 0).
        Assert.Equal(3, Enumerable.Range(1, 4).Count(x => At(x, 0).HasUnit()));
        Assert.Equal(8, king.skills[0].maxCooldown);
        // After the last cast the test expects the cooldown one below its maximum of 8.
        Assert.Equal(7, king.skills[0].cooldown);
        Assert.Contains("Hey! We're chillin out!", TextEvents);
        Cast(king);
        Assert.Equal(CooldownMessage, Message);
        Recharge();
        // The pawn fills the one free tile left in 1..4 on row 0, so row 0 has no room.
        Put("pawn", Enumerable.Range(1, 4).First(x => !At(x, 0).HasUnit()), 0);
        Player.Wait(0.1f);
        int turn = gc.turnCount;
        Cast(king);
        Assert.Equal(turn, gc.turnCount);
        // The King, three guests and the pawn make 5 units, so the refused cast added no one and
        // used no turn.
        Assert.Equal(5, gc.allWorldObjects.Count(w => w.GetComponent<Unit>()));
        NoErrors();
    }

    [Fact]
    public void SingAlongPaysMoreWhenEveryoneIsOnTheDanceFloor()
    {
        var gc = Match();
        Clear();
        Unit bishop = Put("Bishop", KaraokeX, 4);
        Player.Wait(0.1f);
        int happiness = gc.happiness;
        Cast(bishop);
        Player.Wait(0.1f);
        // The Bishop alone on the music tile is "everyone on the floor", worth 8 + 1.
        Assert.Equal(happiness + 8 + 1, gc.happiness);
        Assert.Contains("EVERYONE SING ALONG!!!", TextEvents);
        Assert.Equal(2, bishop.skills[0].cooldown);
        Cast(bishop);
        Assert.Equal(CooldownMessage, Message);
        Recharge();
        // A King off the dance floor drops the payout to 3 + 1 and switches the line sung.
        Put("King", 2, 0);
        Player.Wait(0.1f);
        happiness = gc.happiness;
        Cast(bishop);
        Player.Wait(0.1f);
        Assert.Equal(happiness + 3 + 1, gc.happiness);
        Assert.Contains("La la laaaa!", TextEvents);
        Unit quiet = Put("Bishop", 4, 0);
        Player.Wait(0.1f);
        Cast(quiet);
        Assert.Equal(MusicMessage, Message);
        NoErrors();
    }

    [Fact]
    public void SpawnPizzaDropsAPizzaOnTheChosenFreeNeighbour()
    {
        var gc = Match();
        Clear();
        Unit bishop = Put("Bishop", 2, 0);
        Drop("chips", 1, 0);
        Player.Wait(0.1f);
        Cast(bishop, 2);
        Assert.Equal(GameMode.skillMode, gc.currentMode);
        // The chips block (1, 0), so only (2, 1) and (3, 0) are offered, in the grid's enumeration
        // order.
        Assert.Equal(new[] { new Vector2(2, 1), new Vector2(3, 0) }, gc.map.newGrid.Cast<Tile>().Where(t => t.selectionBoxGraphic_Building.activeSelf).Select(t => t.GetPosition()));
        Player.Click(3, 0);
        Player.Wait(0.1f);
        Assert.Equal("pizza", At(3, 0).GetResource().name);
        Assert.Equal(4, bishop.skills[1].cooldown);
        Assert.Contains("It's PIZZATIME! Wooooooo!", TextEvents);
        Cast(bishop, 2);
        Assert.Equal(CooldownMessage, Message);
        Recharge();
        // The King on (2, 1) and the pizza on (3, 0) leave the bishop no free neighbour.
        Put("King", 2, 1);
        Player.Wait(0.1f);
        Cast(bishop, 2);
        Assert.Equal("Nowhere to drop the delicious Peetz!", Message);
        NoErrors();
    }

    [Fact]
    public void SpawnShirleyTempleDropsADrinkOnTheChosenFreeNeighbour()
    {
        var gc = Match();
        Clear();
        Unit bee = Put("Bee", 5, 0);
        Player.Wait(0.1f);
        Cast(bee);
        // The free left neighbour (4, 0) is offered as a drop target.
        Assert.True(At(4, 0).selectionBoxGraphic_Building.activeSelf);
        Player.Click(4, 0);
        Player.Wait(0.1f);
        Assert.NotEqual("Nowhere to drop the delicious Shirley Temple!", Message);
        Assert.Equal("shirleytemple", At(4, 0).GetResource().name);
        Assert.Equal(3, bee.skills[0].cooldown);
        Assert.Contains("SHIRLEYED", TextEvents);
        Cast(bee);
        Assert.Equal(CooldownMessage, Message);
        Recharge();
        // With the drink on (4, 0) and the King on (5, 1), the test expects no free neighbour and
        // no switch into targeting.
        Put("King", 5, 1);
        Player.Wait(0.1f);
        Cast(bee);
        Assert.Equal("Nowhere to drop the delicious Shirley Temple!", Message);
        Assert.Equal(GameMode.playerTurn, gc.currentMode);
        NoErrors();
    }

    [Fact]
    public void TellAJokePleasesEveryoneElseOnTheRow()
    {
        var gc = Match();
        Clear();
        Unit king = Put("King", 0, 0);
        Put("Horsey", 2, 0);
        Put("Rook", 4, 0);
        // The Bishop is on row 1, so only Horsey and Rook on row 0 count, giving 3 + 3 + 1.
        Put("Bishop", 3, 1);
        Player.Wait(0.1f);
        int happiness = gc.happiness;
        Cast(king, 2);
        Assert.Contains("KNOCK KNOCK!", TextEvents);
        // The text appears at once, but happiness is checked only after the 1.5-second wait.
        Player.Wait(1.5f);
        Assert.Equal(happiness + 3 + 3 + 1, gc.happiness);
        Assert.Equal(2, king.skills[1].cooldown);
        Assert.Equal(GameMode.playerTurn, gc.currentMode);
        Cast(king, 2);
        Assert.Equal(CooldownMessage, Message);
        Recharge();
        // Row 3 holds only this King, so the joke is refused.
        Unit alone = Put("King", 5, 3);
        Player.Wait(0.1f);
        Cast(alone, 2);
        Assert.Equal("Hmm. No one's on my row right now. So I shouldn't waste this great joke.", Message);
        NoErrors();
    }

    [Fact]
    public void ToTheLeftMovesEveryPieceThatCanOneTileLeft()
    {
        var gc = Match();
        Clear();
        // A Bishop at (1, snackY) and a Bunny at x = 0 are expected not to move. Rook, Horsey and
        // King form a chain on row 0 that all shift left.
        int snackY = (int)gc.theSnackBar.GetPosition().y;
        Unit rook = Put("Rook", 1, 0);
        Unit horsey = Put("Horsey", 2, 0);
        Unit king = Put("King", 4, 0);
        Unit blocked = Put("Bishop", 1, snackY);
        Unit edge = Put("Bunny", 0, 5);
        Player.Wait(0.1f);
        Cast(rook);
        Assert.Contains("Dance to the LEFT!", TextEvents);
        Player.Wait(1.5f);
        // Rook moves into (0, 0) and Horsey takes its old tile (1, 0), so adjacent pieces move
        // together. King goes from 4 to 3, leaving 2 and 4 empty.
        Assert.Same(rook, At(0, 0).GetUnit());
        Assert.Same(horsey, At(1, 0).GetUnit());
        Assert.Same(king, At(3, 0).GetUnit());
        Assert.False(At(2, 0).HasUnit() || At(4, 0).HasUnit());
        Assert.Same(blocked, At(1, snackY).GetUnit());
        Assert.Same(edge, At(0, 5).GetUnit());
        Assert.Equal(new Vector2(3, 0), king.GetPosition());
        Assert.Equal(3, rook.skills[0].cooldown);
        Cast(rook);
        Assert.Equal(CooldownMessage, Message);
        NoErrors();
    }

    [Fact]
    public void WorkItSendsThePawnToTheStationThePlayerPicks()
    {
        var gc = Match();
        Clear();
        Unit pawn = Put("pawn", 2, 0);
        Player.Wait(0.1f);
        Cast(pawn);
        var stations = new[] { gc.theFridge, gc.theSnackBar, gc.theKaraokeMachine }.Select(w => w.GetPosition());
        // Both sides are sorted by x because grid enumeration order need not match the station
        // list order.
        Assert.Equal(stations.OrderBy(v => v.x), gc.map.newGrid.Cast<Tile>().Where(t => t.selectionBoxGraphic_Building.activeSelf).Select(t => t.GetPosition()).OrderBy(v => v.x));
        Player.Click(KaraokeX, 5);
        // The message and the pawn leaving (2, 0) happen at once, before any wait.
        Assert.Equal("Pawn's gonna work the karaoke machine", Message);
        Assert.False(At(2, 0).HasUnit());
        Player.Wait(Player.Step);
        // Press reports false: the slot button can't be pressed for the pawn now.
        Assert.False(Player.Press("SkillSlot1", "ClickButton"));
        for (int i = 0; i < 3; i++) Player.Key(KeyCode.Space);
        Assert.DoesNotContain(gc.map.newGrid.Cast<Tile>(), t => t.GetUnit() == pawn);
        // After 2.2 seconds the pawn must be seated within 0.2 above the seat's y, with the
        // station active and its cooldown at 0.
        Player.Wait(2.2f);
        Assert.True(pawn.GetComponent<Pawn>().working && pawn.GetComponent<Pawn>().myHeadphones.activeSelf);
        Assert.True(gc.theKaraokeMachine.GetComponent<KaraokeMachine>().active);
        Vector3 seat = gc.theKaraokeMachine.GetComponent<Building>().pawnPosition.position;
        Assert.Equal(seat.x, pawn.transform.position.x);
        Assert.InRange(pawn.transform.position.y, seat.y, seat.y + 0.2f);
        Assert.Equal(0, pawn.skills[0].cooldown);

        // A fresh pawn works each of the other two stations the same way, leaving all three taken.
        foreach (WorldObject station in new[] { gc.theFridge, gc.theSnackBar })
        {
            Cast(Put("pawn", 2, 0));
            Player.Click((int)station.GetPosition().x, (int)station.GetPosition().y);
            Player.Wait(2.2f);
            Assert.True(station.GetComponent<Building>().active);
        }
        // With every station taken, a new pawn gets the nowhere-to-work refusal.
        Unit idle = Put("pawn", 3, 0);
        Player.Wait(0.1f);
        Cast(idle);
        Assert.Equal("There's nowhere for you to work, Pawn! You're sweet, though.", Message);
        NoErrors();
    }
}
