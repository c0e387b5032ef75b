using System.Linq;
using UnityEngine;
using Xunit;
using static Kit;

// The match: its start, moves, the world's turn, pickups, promotion, buildings, its end, pause and
// sound settings.
public class MatchTests
{
    static int Count(string name) => Gc.allWorldObjects.Count(w => w.name == name);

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
        Begin(4);
        Player.Wait(1);
        Assert.Empty(Gc.allWorldObjects);
        Assert.Equal(GameMode.pauseMode, Gc.currentMode);
        Player.Wait(6);
        var gc = Gc;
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
        Assert.All(gc.map.newGrid.Cast<Tile>().Where(t => t.GetPosition() != karaoke),
            t => Assert.Equal(Vector2.Distance(t.GetPosition(), karaoke) < 3, t.hasMusic));

        Assert.Equal(GameMode.dialogueMode, gc.currentMode);
        Assert.Equal(gc.mission.openingDialogues[0], gc.ui.dialogueManager.text.text);
        Assert.True(gc.pauseBack.activeSelf && gc.HelpPanel.activeSelf && gc.ui.dialogueManager.tapToContinue.activeSelf);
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
        NoErrors();
    }

    [Fact]
    public void SelectingMarksMovesAndShowsCardsAndMovingJumpsSlidesCollectsAndPassesTheTurn()
    {
        var gc = Match();
        Clear();
        Put("Horsey", 2, 0);
        Drop("chips", 4, 1);
        var knight = new[] { (1, 2), (2, 1), (2, -1), (1, -2), (-1, -2), (-2, -1), (-2, 1), (-1, 2) }.Select(m => new Vector2(2 + m.Item1, m.Item2))
            .Where(p => !Map.OutOfBounds(p) && !gc.map.GetTile(p).HasBuilding()).OrderBy(v => v.x).ThenBy(v => v.y);
        Put("Rook", 0, 0).gameObject.name = "Rook";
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

        Player.Click(3, 0);
        Player.Wait(Player.Step);
        Player.Click(5, 5);
        Assert.Equal(GameMode.playerTurn, gc.currentMode);
        Assert.DoesNotContain(gc.map.newGrid.Cast<Tile>(), t => t.selectionBoxGraphic.activeSelf || t.UNITSELECTED.activeSelf);
        Assert.Equal(2, gc.turnCount);
        Player.Wait(0.2f);
        Assert.Contains(AudioSource.played, c => c.name == "cancel");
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
        Assert.Equal(happiness + 1 + 1 + 1, gc.happiness);
        Assert.Equal(7, chips.GetComponent<Resource>().timer);
        Turns(2);
        Assert.Equal(0, Count("pawn"));
        Assert.Single(gc.allWorldObjects.Where(w => w.GetComponent<Resource>()));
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

        Turns(12);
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
}
