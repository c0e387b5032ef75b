/*
 * Most tests open a dev match with Match(), clear the board, and place pieces, snacks and items
 * with Put, Drop and SpawnItem. They then play by clicks, button presses and keys, and check
 * board, happiness, turn count and UI after each wait. Happiness checks are written as sums of the
 * gains expected from each move or turn. Turns ends turns with the Space key, which works only in
 * dev mode, so it advances only in dev matches.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Kit;

// The match: its start, moves, the world's turn, pickups, promotion, buildings, its end, pause and
// sound settings.
public class MatchTests
{
    /// <summary>
    /// The 0.1 s wait lets each world turn play out before the next press.
    /// </summary>
    static void Turns(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Player.Key(KeyCode.Space);
            Player.Wait(0.1f);
        }
    }

    [Fact]
    public void MatchStartsWithTheBoardBuildingsPiecesSongAndTutorialDialogue()
    {
        // Without dev mode the board is still empty and paused after 1 s, and board and dialogue
        // are up after 7 s in all.
        Begin(4);
        Player.Wait(1);
        Assert.Empty(Gc.allWorldObjects);
        Assert.Equal(GameMode.pauseMode, Gc.currentMode);
        Player.Wait(6);
        var gc = Gc;
        // Each tile sits at its own grid position and is dark where x + y is odd, so (0, 1) is
        // dark and (1, 1) is light; its sprite is one of four, chosen by dark and hasMusic.
        for (int x = 0; x < 6; x++)
            for (int y = 0; y < 6; y++)
            {
                Assert.Equal(new Vector2(x, y), At(x, y).GetPosition());
                Assert.Equal((x + y) % 2 == 1, At(x, y).dark);
                string sprite = At(x, y).mySprite.GetComponent<SpriteRenderer>().sprite.name;
                Assert.Equal(At(x, y).hasMusic ? (At(x, y).dark ? "MusicTileBlue" : "MusicTileRed") : (At(x, y).dark ? "TileDark" : "TileSprite"), sprite);
            }
        Assert.Equal(5, gc.theKaraokeMachine.GetPosition().y);
        Assert.Contains(gc.theKaraokeMachine.GetPosition().x, new[] { 2f, 3f });
        Assert.Equal(0, gc.theSnackBar.GetPosition().x);
        Assert.Equal(5, gc.theFridge.GetPosition().x);
        Assert.Same(gc.theSnackBar, At(0, (int)gc.theSnackBar.GetPosition().y).GetBuilding());
        Assert.Equal(1, Count("tree"));
        Assert.Equal(1, Count("Horsey"));
        Assert.Equal(2, Count("chips"));
        Assert.Equal(1, gc.allWorldObjects.Count(w => w.GetComponent<ItemPickup>()));
        Assert.Equal(new[] { 20, 20, 20 }, gc.songLengths);
        Assert.Equal(SongType.RockinRhubharhb, gc.currentSong.songType);
        Assert.Equal("song Rockin' Rhubarb", gc.soundManager.theMusic.clip.name);
        Assert.Equal("Rockin' Rhubarb", gc.ui.songTitleText.text);
        Vector2 karaoke = gc.theKaraokeMachine.GetPosition();
        // Music tiles are exactly those closer than 3 to the karaoke machine, leaving out its own
        // tile. With the machine at (2, 5), (0, 4) lies about 2.24 away and has music, while (2,
        // 2) lies exactly 3 away and does not.
        Assert.All(gc.map.newGrid.Cast<Tile>().Where(t => t.GetPosition() != karaoke),
            t => Assert.Equal(Vector2.Distance(t.GetPosition(), karaoke) < 3, t.hasMusic));

        Assert.Equal(GameMode.dialogueMode, gc.currentMode);
        Assert.Equal(gc.mission.openingDialogues[0], gc.ui.dialogueManager.text.text);
        Assert.True(gc.pauseBack.activeSelf && gc.HelpPanel.activeSelf && gc.ui.dialogueManager.tapToContinue.activeSelf);
        // The second line lights the snack tiles and the third lights only the horsey's tile.
        // After the third line the mode is still dialogue, and the fourth press gives the player
        // the turn with pause back, prompt and highlights off.
        Player.Press("GameController", "AdvanceDialogue");
        Assert.Equal(gc.mission.openingDialogues[1], gc.ui.dialogueManager.text.text);
        Assert.All(gc.map.newGrid.Cast<Tile>(), t => Assert.Equal(t.HasChipsOrSoda(), t.tutorialHighlight.activeSelf));
        Player.Press("GameController", "AdvanceDialogue");
        Tile horsey = Find<Horsey>().GetComponent<Unit>().GetMyTile();
        Assert.Equal(new[] { horsey }, gc.map.newGrid.Cast<Tile>().Where(t => t.tutorialHighlight.activeSelf));
        Player.Press("GameController", "AdvanceDialogue");
        Assert.Equal(GameMode.dialogueMode, gc.currentMode);
        Player.Press("GameController", "AdvanceDialogue");
        Assert.Equal(GameMode.playerTurn, gc.currentMode);
        Assert.False(gc.pauseBack.activeSelf || gc.ui.dialogueManager.tapToContinue.activeSelf);
        Assert.DoesNotContain(gc.map.newGrid.Cast<Tile>(), t => t.tutorialHighlight.activeSelf);

        Tile[] Lit() => gc.map.newGrid.Cast<Tile>().Where(t => t.tutorialHighlight.activeSelf).ToArray();
        // In mission 1 no building shares a tile with a piece or snack, and its tutorial lights
        // the pawn first, then the six top-row tiles, then five building tiles.
        Begin(4, true);
        Data.ClearAllData();
        Data.SaveCurrentMission(1);
        Player.Wait(3);
        gc = Gc;
        Assert.DoesNotContain(gc.map.newGrid.Cast<Tile>(), t => t.HasBuilding() && (t.HasUnit() || t.HasResource()));
        Assert.Equal(new[] { "pawn" }, Lit().Select(t => t.GetUnit().name));
        Player.Press("GameController", "AdvanceDialogue");
        Assert.All(Lit(), t => Assert.Equal(5, t.GetPosition().y));
        Assert.Equal(6, Lit().Length);
        Player.Press("GameController", "AdvanceDialogue");
        Assert.Equal(3 + 2, Lit().Length);
        Assert.All(Lit(), t => Assert.True(t.HasBuilding()));
        NoErrors();
    }

    [Fact]
    public void SelectingMarksMovesAndShowsCardsAndMovingJumpsSlidesCollectsAndPassesTheTurn()
    {
        // The tree goes to (4, 3), which is off every knight move from (2, 0), and the chips go on
        // (4, 1), which is one of them.
        var gc = Match();
        Clear();
        gc.MoveWorldObjectToPosition(gc.allWorldObjects.First(w => w.name == "tree"), new Vector2(4, 3), false);
        Put("Horsey", 2, 0);
        Drop("chips", 4, 1);
        // Of the eight offsets from (2, 0), only (0, 1), (1, 2), (3, 2) and (4, 1) pass the bounds
        // check, and building tiles are then dropped. Both sides are sorted by x and then y so the
        // comparison ignores order.
        var knight = new[] { (1, 2), (2, 1), (2, -1), (1, -2), (-1, -2), (-2, -1), (-2, 1), (-1, 2) }.Select(m => new Vector2(2 + m.Item1, m.Item2))
            .Where(p => !Map.OutOfBounds(p) && !gc.map.GetTile(p).HasBuilding()).OrderBy(v => v.x).ThenBy(v => v.y);
        Put("Rook", 0, 0);
        Player.Wait(Player.Step);
        Player.Click(2, 0);
        Player.Wait(Player.Step);
        Assert.Equal(GameMode.moveMode, gc.currentMode);
        var marked = gc.map.newGrid.Cast<Tile>().Where(t => t.selectionBoxGraphic.activeSelf).Select(t => t.GetPosition());
        Assert.Equal(knight, marked.OrderBy(v => v.x).ThenBy(v => v.y));
        Assert.Equal("Brought Chips", Shown("SkillName"));
        Assert.True(gc.ui.passiveSkillCard.activeSelf);
        Assert.Equal("Horsey", gc.ui.passiveSkillCard.GetComponent<PassiveAbilityCard>().unitName.text);
        Assert.True(At(2, 0).UNITSELECTED.activeSelf);

        int happiness = gc.happiness;
        // Choosing a marked tile ends the player's turn at once, and after 1 s the world turn is
        // over. The gain is 3 for the chips plus the single point that later tests expect from a
        // turn with no pickup.
        Player.Click(4, 1);
        Assert.Equal(GameMode.worldTurn, gc.currentMode);
        Player.Wait(1);
        Assert.Equal(1, gc.turnCount);
        Assert.Equal(GameMode.playerTurn, gc.currentMode);
        Assert.Equal("Horsey", At(4, 1).GetUnit().name);
        Assert.False(At(2, 0).HasUnit() || At(4, 1).HasResource());
        Assert.Equal(new Vector2(4, 1), At(4, 1).GetUnit().GetPosition());
        Assert.Equal(happiness + 3 + 1, gc.happiness);

        Drop("chips", 1, 0);
        Drop("soda", 2, 0);
        Player.Wait(Player.Step);
        // The rook's marks stop at x = 3 although (4, 0) is empty. Sliding there collects both
        // snacks on the way: 3 for the chips, 2 for the soda and 1 for the turn.
        Player.Click(0, 0);
        Player.Wait(Player.Step);
        Assert.True(At(3, 0).selectionBoxGraphic.activeSelf);
        Assert.False(At(4, 0).selectionBoxGraphic.activeSelf);
        happiness = gc.happiness;
        Player.Click(3, 0);
        Player.Wait(1.5f);
        Assert.Equal("Rook", At(3, 0).GetUnit().name);
        Assert.False(At(1, 0).HasResource() || At(2, 0).HasResource());
        Assert.Equal(happiness + 3 + 2 + 1, gc.happiness);
        Assert.Equal(2, gc.turnCount);

        // Clicking a tile that is not marked cancels the move: no turn is used, all marks clear
        // and the cancel clip plays. Once that source is stopped it leaves soundManager.audios
        // within a step.
        Player.Click(3, 0);
        Player.Wait(Player.Step);
        Player.Click(5, 5);
        Assert.Equal(GameMode.playerTurn, gc.currentMode);
        Assert.DoesNotContain(gc.map.newGrid.Cast<Tile>(), t => t.selectionBoxGraphic.activeSelf || t.UNITSELECTED.activeSelf);
        Assert.Equal(2, gc.turnCount);
        Player.Wait(0.2f);
        Assert.Contains(AudioSource.played, c => c.name == "cancel");
        AudioSource cancel = gc.soundManager.audios.Last(a => a.clip.name == "cancel");
        cancel.Stop();
        Player.Wait(Player.Step);
        Assert.DoesNotContain(cancel, gc.soundManager.audios);
        NoErrors();
    }

    [Fact]
    public void WorldTurnTicksSnacksSpawnsPawnsCooldownsItemsSongsAndTheCountdown()
    {
        var gc = Match();
        Clear();
        Unit rook = Put("Rook", 0, 0);
        Unit bishop = Put("Bishop", 5, 0);
        gc.SpawnItem(ItemType.shirt, new Vector2(5, 0));
        bishop.PickUpThing();
        gc.SpawnItem(ItemType.sunglasses, new Vector2(0, 0));
        rook.PickUpThing();
        WorldObject chips = Drop("chips", 3, 3);
        Player.Wait(Player.Step);
        rook.skills[0].FillCooldown();
        int happiness = gc.happiness;

        Turns(1);
        Assert.Equal(3, rook.skills[0].cooldown);
        // With the sunglasses and the shirt held, one turn is expected to add 1 + 1 + 1, and the
        // chips timer reads 7.
        Assert.Equal(happiness + 1 + 1 + 1, gc.happiness);
        Assert.Equal(7, chips.GetComponent<Resource>().timer);
        Turns(2);
        Assert.Equal(0, Count("pawn"));
        Assert.Single(gc.allWorldObjects, w => w.GetComponent<Resource>());
        // This is turn 4: the cooldown is back to 0, the first pawn appears on row 0 and a second
        // snack appears. At turn 5 the chips show SmallChips, and at turn 7 they are gone and the
        // pawn is on row 1.
        Turns(1);
        Assert.Equal(0, rook.skills[0].cooldown);
        Assert.Equal(1, Count("pawn"));
        Unit pawn = gc.allWorldObjects.First(w => w.name == "pawn").GetComponent<Unit>();
        Assert.Equal(0, pawn.GetPosition().y);
        Assert.Equal(2, gc.allWorldObjects.Count(w => w.GetComponent<Resource>()));
        Turns(1);
        Assert.Equal("SmallChips", chips.mySprite.GetComponent<SpriteRenderer>().sprite.name);
        Turns(2);
        Assert.False(chips);
        Assert.Same(pawn, At((int)pawn.GetPosition().x, 1).GetUnit());
        // The rook on (0, 0), the bishop on (5, 0) and chips on every empty tile from x 1 to 4
        // leave no free bottom-row tile, so turn 8 brings no new pawn.
        for (int x = 1; x <= 4; x++) if (At(x, 0).IsCompletelyEmpty()) Drop("chips", x, 0);
        Turns(1);
        Assert.Equal(1, Count("pawn"));

        // Turn 19 is still the first song and turn 20 starts the second, matching song lengths of
        // 20. Turn 56 shows no countdown, turn 57 shows 3 with its message, and turn 58 shows 2
        // with the third song at pitch 1.12.
        Turns(11);
        Assert.Same(gc.songManager.currentPlaylist[0], gc.currentSong);
        Turns(1);
        Assert.Same(gc.songManager.currentPlaylist[1], gc.currentSong);
        Turns(36);
        Assert.False(gc.ui.clockCountdownText.gameObject.activeSelf);
        Turns(1);
        Assert.Equal(57, gc.turnCount);
        Assert.True(gc.ui.clockCountdownText.gameObject.activeSelf);
        Assert.Equal("3", gc.ui.clockCountdownText.text);
        Assert.Equal("Whoa! Just three turns left on this cool party!!!", Message);
        Turns(1);
        Assert.Equal("2", gc.ui.clockCountdownText.text);
        Assert.Same(gc.songManager.currentPlaylist[2], gc.currentSong);
        Assert.Equal(1.12f, gc.soundManager.theMusic.pitch);
        NoErrors();
    }

    [Fact]
    public void PickupsPaySodaChipsWithDipAndShirtPizzaSlicesShirleyTempleAndItems()
    {
        var gc = Match();
        Clear();
        // The king walks right along row 0 over soda, chips, dip, chips and shirt, one turn per
        // move, while the bee waits on (0, 5) for the later swap.
        Unit king = Put("King", 0, 0);
        Unit bee = Put("Bee", 0, 5);
        Drop("soda", 1, 0);
        Drop("chips", 2, 0);
        gc.SpawnItem(ItemType.dip, new Vector2(3, 0));
        Drop("chips", 4, 0);
        gc.SpawnItem(ItemType.shirt, new Vector2(5, 0));
        Player.Wait(0.1f);
        king.skills[0].FillCooldown();
        int h = gc.happiness;
        Move(0, 0, 1, 0);
        Assert.Equal(h += 2 + 1, gc.happiness);
        // The cooldown is written as 5 - 2 - 1, so it is 2 after the soda move.
        Assert.Equal(5 - 2 - 1, king.skills[0].cooldown);
        Assert.False(At(1, 0).HasResource());
        Move(1, 0, 2, 0);
        Assert.Equal(h += 3 + 1, gc.happiness);
        Move(2, 0, 3, 0);
        Assert.Equal(h += 1, gc.happiness);
        Assert.True(king.HasPassive(PassiveSkill.SkillType.looksCoolEatingChips));
        Assert.True(king.myItemDisplay.dip.gameObject.activeSelf);
        Assert.Equal("Looks Cool Eating Chips", gc.ui.passiveSkillCard.GetComponent<PassiveAbilityCard>().ability1Name.text);
        Move(3, 0, 4, 0);
        // Holding the dip's passive, chips pay 2 more: 3 + 2 + 1.
        Assert.Equal(h += 3 + 2 + 1, gc.happiness);
        Move(4, 0, 5, 0);
        // The shirt replaces the dip's passive, and the dip drops back as a pickup on the king's
        // own tile (5, 0).
        Assert.Equal("Swapping a Cool Shirt for a Looks Cool Eating Chips.", Message);
        Assert.True(king.HasPassive(PassiveSkill.SkillType.coolShirt));
        Assert.False(king.HasPassive(PassiveSkill.SkillType.looksCoolEatingChips));
        Assert.True(king.myItemDisplay.shirt.gameObject.activeSelf && !king.myItemDisplay.dip.gameObject.activeSelf);
        Assert.Equal(ItemType.dip, At(5, 0).GetResource().GetComponent<ItemPickup>().itemType);
        Assert.Equal(h += 1, gc.happiness);
        Drop("chips", 4, 0);
        Player.Wait(0.1f);
        Move(5, 0, 4, 0);
        Assert.Equal(h += 3 - 1 + 1 + 1, gc.happiness);

        Drop("pizza", 3, 0);
        Player.Wait(0.1f);
        // Pizza spreads slices to other tiles, at least (1, 0) and (3, 2), and leaves the dip
        // where it is; a slice later pays 7 + 1 + 1.
        Move(4, 0, 3, 0);
        Assert.Equal("It's pizza time!", Message);
        Assert.Equal("pizzaSlice", At(1, 0).GetResource().name);
        Assert.Equal("pizzaSlice", At(3, 2).GetResource().name);
        Assert.Equal("slice left", At(1, 0).GetResource().mySprite.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(ItemType.dip, At(5, 0).GetResource().GetComponent<ItemPickup>().itemType);
        Move(3, 0, 2, 0);
        h = gc.happiness;
        Move(2, 0, 1, 0);
        Assert.Equal(h + 7 + 1 + 1, gc.happiness);

        Drop("shirleytemple", 0, 0);
        Player.Wait(0.1f);
        h = gc.happiness;
        // The Shirley Temple swaps the king with the only other piece, the bee, so after 1 s the
        // king is on (0, 5) and the bee is on (0, 0).
        Move(1, 0, 0, 0);
        Assert.Equal("CHAAAAAAAAAAANGE PLACES!", Message);
        Player.Wait(1);
        Assert.Same(bee, At(0, 0).GetUnit());
        Assert.Same(king, At(0, 5).GetUnit());
        Assert.Equal(new Vector2(0, 5), king.GetPosition());
        Assert.Equal(h + 6 + 1 + 1, gc.happiness);
        NoErrors();
    }

    [Fact]
    public void PawnOnTheTopRowIsPromotedToAChosenGuestOrAtOnceToAQueenDuringCoolSong()
    {
        var gc = Match();
        Clear();
        // The bee is on the board so the test can check that a guest already in play is not among
        // the three names offered.
        Put("Bee", 5, 3);
        Unit pawn = Put("pawn", 0, 4);
        Turns(3);
        Player.Wait(1);
        Assert.Same(pawn, At(0, 5).GetUnit());
        Assert.True(pawn.GetComponent<Pawn>().myUpgradeIndicator.activeSelf);
        // Clicking the pawn on the top row opens the choice screen and pauses play. Button 1
        // previews the second name on the card, and OK destroys the pawn and puts that piece on
        // (0, 5).
        Player.Click(0, 5);
        var choose = gc.choosePieceScreen;
        Assert.True(choose.gameObject.activeSelf);
        Assert.Equal(GameMode.pauseMode, gc.currentMode);
        var offered = choose.buttons.Select(b => b.myText.text).ToList();
        Assert.Equal(3, offered.Distinct().Count());
        Assert.DoesNotContain("Bee", offered);
        Assert.Equal(offered[0], gc.ui.passiveSkillCard.GetComponent<PassiveAbilityCard>().unitName.text);
        Player.Press("ChoosePiece", "PushButton", "1");
        Assert.Equal(offered[1], gc.ui.passiveSkillCard.GetComponent<PassiveAbilityCard>().unitName.text);
        Player.Press("ChoosePiece", "OKButton");
        Player.Wait(0.1f);
        Assert.False(choose.gameObject.activeSelf);
        Assert.False(pawn);
        Assert.Equal(offered[1], At(0, 5).GetUnit().GetComponent<Unit>().properName);
        Assert.Equal(GameMode.playerTurn, gc.currentMode);

        // With CoolSong in every playlist slot, a pawn that reaches the top row becomes a queen
        // without the choice screen.
        gc = Match(0, true, SongType.CoolSong, SongType.CoolSong, SongType.CoolSong);
        Clear();
        pawn = Put("pawn", 0, 4);
        Turns(3);
        Player.Wait(0.5f);
        Assert.False(pawn);
        Assert.Equal("queen", At(0, 5).GetUnit().name);
        NoErrors();
    }

    [Fact]
    public void QueenCountsDownItsTurnsAndLeaves()
    {
        var gc = Match();
        Clear();
        Unit queen = Put("queen", 0, 4);
        Player.Wait(0.1f);
        // The timer is parented to the UI container, not the queen, so it is checked on its own.
        // It reads 3, then 2, then 0, and the fourth turn destroys both, which makes each test
        // false.
        var timer = queen.GetComponent<Queen>().myTimer;
        Assert.Same(gc.ui.uiElementsContainer, timer.transform.parent);
        Assert.Equal("3", timer.GetComponent<TimerUI>().myText.text);
        Turns(1);
        Assert.Equal("2", timer.GetComponent<TimerUI>().myText.text);
        Turns(2);
        Assert.Equal("0", timer.GetComponent<TimerUI>().myText.text);
        Assert.True(queen);
        Turns(1);
        Assert.False(queen);
        Assert.False(timer);
        Assert.False(At(0, 4).HasUnit());
        NoErrors();
    }

    [Fact]
    public void StaffedBuildingsWorkThePoweredSongPaysMoreAndTiredPawnsLeave()
    {
        var gc = Match();
        Clear();
        // All but the last two empty tiles of column 0 get soda. The tile before last is then
        // cleared and BuildingActions run again, up to 20 times, until the last free tile holds a
        // snack. For example, with free = [0, 1, 3, 4, 5], soda fills 0, 1 and 3, and tile 4 is
        // cleared each round.
        var free = Enumerable.Range(0, 6).Where(y => At(0, y).IsCompletelyEmpty()).ToList();
        foreach (int y in free.Take(free.Count - 2)) Drop("soda", 0, y);
        for (int i = 0; i < 20 && !At(0, free.Last()).HasResource(); i++)
        {
            At(0, free[free.Count - 2]).GetResource()?.GetComponent<Resource>().RemoveResource();
            gc.theSnackBar.GetComponent<SnackBar>().BuildingActions();
        }
        Assert.True(At(0, free.Last()).HasResource());
        Clear();
        int Column(int x, string name) => Enumerable.Range(0, 6).Count(y => At(x, y).GetResource()?.name == name);
        // Staff puts a new pawn on (2, 0), uses its first skill on the station and waits for the
        // move. Each call spends one turn, which is why the count is 3 after all three.
        void Staff(WorldObject station)
        {
            Put("pawn", 2, 0);
            Player.Wait(0.1f);
            Player.Click(2, 0);
            Player.Wait(Player.Step);
            Player.Press("SkillSlot1", "ClickButton");
            Player.Click((int)station.GetPosition().x, (int)station.GetPosition().y);
            Player.Wait(2.2f);
        }
        foreach (WorldObject station in new[] { gc.theSnackBar, gc.theFridge, gc.theKaraokeMachine }) Staff(station);
        Assert.Equal(3, gc.turnCount);
        Assert.True(gc.theKaraokeMachine.GetComponent<KaraokeMachine>().poweredUp.activeSelf);
        Assert.Equal(1, Column(0, "chips"));
        Assert.Equal(1, Column(5, "soda"));
        int h = gc.happiness;
        Turns(1);
        // While the karaoke machine is powered a turn pays 2; once every station has stopped, a
        // turn pays 1.
        Assert.Equal(h + 2, gc.happiness);
        Assert.Equal(2, Column(0, "chips"));
        Turns(3);
        Assert.Equal(3, Column(0, "chips"));
        Assert.Equal(3, Column(5, "soda"));
        Turns(1);
        // By turn 8 the snack bar's pawn has left with the tired text, while the fridge, staffed a
        // turn later, still runs; by turn 10 the fridge and karaoke machine have stopped too.
        Assert.False(gc.theSnackBar.GetComponent<Building>().active);
        Assert.Contains("I'M TIRED! SEE YA!", TextEvents);
        Assert.True(gc.theFridge.GetComponent<Building>().active);
        Turns(2);
        Assert.False(gc.theKaraokeMachine.GetComponent<Building>().active || gc.theFridge.GetComponent<Building>().active);
        Assert.False(gc.theKaraokeMachine.GetComponent<KaraokeMachine>().poweredUp.activeSelf);
        // Every pawn left must be below the top row and not working.
        Assert.Equal(0, Count("pawn") - gc.allWorldObjects.Count(w => w.name == "pawn" && w.GetPosition().y < 5 && !w.GetComponent<Pawn>().working));
        h = gc.happiness;
        Turns(1);
        Assert.Equal(h + 1, gc.happiness);

        // Columns 0 and 5 are filled with soda so the stations have no free tile. After staffing
        // again, two turns must still end back on the player's turn.
        foreach (int x in new[] { 0, 5 })
            for (int y = 0; y < 6; y++) if (At(x, y).IsCompletelyEmpty()) Drop("soda", x, y);
        Staff(gc.theSnackBar);
        Staff(gc.theFridge);
        Turns(2);
        Assert.Equal(GameMode.playerTurn, gc.currentMode);
        NoErrors();
    }

    [Fact]
    public void LastTurnEndsTheMatchWithStarsSavedAndTheNextMissionUnlocked()
    {
        var gc = Match();
        // Turn 60 is the last one: the end screen is hidden after 59 turns and shown after 60.
        Turns(59);
        Assert.False(gc.ui.endMatchStuff.activeSelf);
        Turns(1);
        Assert.True(gc.ui.endMatchStuff.activeSelf);
        Unit horsey = Find<Horsey>().GetComponent<Unit>();
        Vector2 from = horsey.GetPosition(), to = horsey.GetMovementPositions()[0];
        // Unpausing after the end and trying a horsey move changes neither the turn count nor its
        // position.
        Player.Press("GameController", "UnPause");
        Move((int)from.x, (int)from.y, (int)to.x, (int)to.y);
        Assert.Equal((60, from), (gc.turnCount, horsey.GetPosition()));
        int final = Data.GetMissionHigh(0);
        Assert.True(final > 40);
        Assert.Equal(final.ToString(), gc.ui.finalScoreText.text);
        // With three stars the screen shows quotes[2], and the stars are also stored in
        // PlayerPrefs under the mission's key.
        Assert.Equal(gc.ui.endMatchStuff.GetComponent<MatchEndScreen>().quotes[2], gc.ui.endMatchStuff.GetComponent<MatchEndScreen>().text.text);
        Assert.Equal(3, Data.GetStars());
        Assert.Equal(3, PlayerPrefs.GetInt(Data.GetMissionStringForLevel(0)));
        Assert.False(gc.soundManager.theMusic.isPlaying);
        Player.Wait(3);
        Assert.All(gc.ui.endMatchStuff.GetComponent<MatchEndScreen>().litStars, s => Assert.True(s.activeSelf));

        // Returning to the hub loads scene 3 with mission 1 unlocked and the star total shown.
        Player.Press("GameController", "EndMatchReturnToHub");
        Player.Wait(0.1f);
        Assert.Equal(3, EngineLoop.sceneIndex);
        Assert.True(Data.MissionUnlocked(1));
        Assert.False(Find<OvermapController>().nodes[1].locked);
        Assert.Equal("Total Stars: 3", Find<OvermapController>().totalStars.text);

        // keepPrefs reuses the same prefs file. PlayAgain reloads scene 4 with a new
        // GameController but keeps the same GAMEDATA.stats object, and the turn count starts at 0.
        Begin(4, true, keepPrefs: true);
        Player.Wait(3);
        var first = Gc;
        GAMEDATA stats = GAMEDATA.stats;
        Player.Press("GameController", "PlayAgain");
        Player.Wait(0.1f);
        Assert.Equal(4, EngineLoop.sceneIndex);
        Assert.NotSame(first, Gc);
        Assert.True(GAMEDATA.stats && GAMEDATA.stats == stats);
        Assert.Equal(0, Gc.turnCount);
        NoErrors();
    }

    [Fact]
    public void EscapeTogglesOptionsPauseStopsClicksAndDevKeysWorkOnlyInDevMode()
    {
        var gc = Match();
        Player.Key(KeyCode.Escape);
        Assert.True(gc.OptionsScreen.activeSelf);
        Player.Key(KeyCode.Escape);
        Assert.False(gc.OptionsScreen.activeSelf);
        Clear();
        Unit horsey = Put("Horsey", 2, 0);
        Player.Wait(0.1f);
        // While paused, a board click selects nothing and the mode stays paused; after UnPause the
        // same click selects the horsey, which is then clicked again.
        Player.Press("GameController", "Pause");
        Assert.True(gc.pauseBack.activeSelf);
        Player.Click(2, 0);
        Assert.Equal(GameMode.pauseMode, gc.currentMode);
        Assert.Null(gc.currentlySelectedUnit);
        Player.Press("GameController", "UnPause");
        Player.Click(2, 0);
        Assert.Same(horsey, gc.currentlySelectedUnit);
        Player.Click(2, 0);

        // Dev keys: C clears the cooldown, H adds 35 happiness, Space ends a turn, W shows the end
        // screen and R reloads with a new GameController.
        horsey.skills[0].FillCooldown();
        Player.Key(KeyCode.C);
        Assert.Equal(0, horsey.skills[0].cooldown);
        int h = gc.happiness;
        Player.Key(KeyCode.H);
        Assert.Equal(h + 35, gc.happiness);
        Player.Key(KeyCode.Space);
        Assert.Equal(1, gc.turnCount);
        Player.Key(KeyCode.W);
        Assert.True(gc.ui.endMatchStuff.activeSelf);
        Player.Key(KeyCode.R);
        Player.Wait(0.1f);
        Assert.NotSame(gc, Gc);

        // The same keys pressed in a match started without dev mode leave happiness, turn count
        // and end screen untouched.
        Begin(4);
        Player.Wait(0.1f);
        foreach (KeyCode key in new[] { KeyCode.C, KeyCode.W, KeyCode.H, KeyCode.R, KeyCode.Space }) Player.Key(key);
        Assert.Equal((0, 0), (Gc.happiness, Gc.turnCount));
        Assert.False(Gc.ui.endMatchStuff.activeSelf);
        NoErrors();
    }

    [Fact]
    public void WithSoundAndMusicSwitchedOffNothingPlays()
    {
        Begin(2);
        Player.Wait(0.1f);
        Player.Press("TitleScreenController", "OpenOptions");
        Player.Press("TitleScreenController", "ToggleMusic");
        Player.Press("TitleScreenController", "ToggleSound");
        // The played list is cleared only after both toggles, so only sounds from later steps
        // count.
        AudioSource.played.Clear();
        Player.Press("TitleScreenController", "UNLOCKEVERYTHING");
        Player.Press("TitleScreenController", "Play");
        Player.Wait(0.5f);
        Player.Click("Node0");
        Player.Press("OvermapController", "PlayMission");
        // The mission is reached through the menus with dev mode off, so the wait covers the
        // longer intro before the dialogue is advanced.
        Player.Wait(9);
        for (int i = 0; i < 5; i++) Player.Press("GameController", "AdvanceDialogue");
        Player.Wait(0.1f);
        var horsey = Find<Horsey>().GetComponent<Unit>();
        Player.Click((int)horsey.GetPosition().x, (int)horsey.GetPosition().y);
        Player.Wait(Player.Step);
        // The horsey's skill ends turn 1, yet no music is playing and no clip has been played
        // since the clear.
        Player.Press("SkillSlot1", "ClickButton");
        Player.Wait(1);
        Assert.Equal(1, Gc.turnCount);
        Assert.False(Gc.soundManager.theMusic.isPlaying);
        Assert.Empty(AudioSource.played);
        NoErrors();
    }
}
