/*
 * Checks the game rules that run without loading a scene: saves that outlast a new DataManager,
 * board directions and neighbours, star bands, piece moves, spawn spots and song timing. Most
 * tests start from Kit.Match and Kit.Clear, or from NewPrefs for a fresh save file. They then
 * place pieces and items with Kit.Put and Kit.Drop, and turns move on through Player input.
 * Parallel runs are turned off at assembly level because the tests share EngineLoop and
 * PlayerPrefs state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules that need no scene: saves, directions and star bands.
public class RulesTests
{
    /// <summary>
    /// Resets the engine loop and points PlayerPrefs at a new file, then returns its path so a test
    /// can reopen the same saves later.
    /// </summary>
    static string NewPrefs()
    {
        EngineLoop.Reset();
        return PlayerPrefs.filePath = Kit.NewPrefs();
    }

    /// <summary>
    /// Builds a GameObject named after the component type and adds that component to it, so
    /// component types can be created outside a scene.
    /// </summary>
    static T Make<T>() where T : Component, new() => new GameObject(typeof(T).Name).AddComponent<T>();

    [Fact]
    public void DataManagerSavesSurviveANewDataManagerAndClearAllDataRestoresDefaults()
    {
        string path = NewPrefs();
        DataManager data = Make<DataManager>();
        // One short frame lets the new DataManager start up before the test reads any saves.
        EngineLoop.Frame(0.1f);
        Assert.True(data.HasBeenInitialized());
        data.SaveMusicEnabled(false);
        data.SaveSoundEnabled(false);
        data.SetMissionUnlocked(2);
        data.SaveMissionRating(1, 3);
        data.SaveMissionHigh(1, 77);
        data.AddStars(2);
        data.AddStars(3);
        data.SaveCurrentMission(2);
        data.UnlockSong(3);
        var songs = new List<Song>();
        foreach (SongType t in new[] { SongType.CoolSong, SongType.MagicNNice, SongType.GhoulishAppearance })
        {
            Song s = Make<Song>();
            s.songType = t;
            songs.Add(s);
        }
        data.SavePlaylist(songs);

        // Resetting the loop but reusing the old file path acts like a restart: the second
        // DataManager can only see what was written to disk.
        EngineLoop.Reset();
        PlayerPrefs.filePath = path;
        DataManager again = Make<DataManager>();
        EngineLoop.Frame(0.1f);
        Assert.False(again.GetMusicEnabled());
        Assert.False(again.GetSoundEnabled());
        Assert.True(again.MissionUnlocked(2));
        // Only mission 2 was unlocked, so this expects that unlocking a mission also counts every
        // earlier mission as unlocked.
        Assert.True(again.MissionUnlocked(1));
        Assert.False(again.MissionUnlocked(3));
        // The rating is read straight from PlayerPrefs under the key the manager builds for level
        // 1.
        Assert.Equal(3, PlayerPrefs.GetInt(again.GetMissionStringForLevel(1)));
        Assert.Equal(77, again.GetMissionHigh(1));
        Assert.Equal(0, again.GetMissionHigh(2));
        // AddStars adds to the total: 2 + 3 = 5.
        Assert.Equal(5, again.GetStars());
        Assert.Equal(2, again.LoadCurrentMission());
        Assert.True(again.GetSongUnlocked(3));
        Assert.Equal(new[] { SongType.CoolSong, SongType.MagicNNice, SongType.GhoulishAppearance }, again.LoadPlaylist());

        again.Set_JUSTCOMPLETEDMISSION();
        // The just-completed flag is set first so the test can see that ClearAllData resets it
        // too.
        again.ClearAllData();
        Assert.True(again.GetMusicEnabled() && again.GetSoundEnabled());
        Assert.True(again.MissionUnlocked(0));
        Assert.False(again.MissionUnlocked(1) || again.MissionUnlocked(2));
        Assert.False(again.Check_JUSTCOMPLETEDMISSION());
        Assert.Equal(0, again.LoadCurrentMission());
        Assert.Equal(0, again.GetStars());
        Assert.Equal(0, again.GetMissionHigh(1));
        Assert.False(again.GetSongUnlocked(3));
        // After clearing, the default playlist is three copies of RockinRhubharhb.
        Assert.Equal(new[] { SongType.RockinRhubharhb, SongType.RockinRhubharhb, SongType.RockinRhubharhb }, again.LoadPlaylist());
        Assert.True(again.HasBeenInitialized());
    }

    [Fact]
    public void DirectionToolTranslatesFindsNeighboursInsideTheBoardAndFindsDirections()
    {
        // The distance argument multiplies the step, so left by 2 from (2,3) gives (0,3). Without
        // it the step is 1, and none adds nothing.
        Assert.Equal(new Vector2(0, 3), DirectionTool.TranslatePosition(new Vector2(2, 3), Direction.left, 2));
        Assert.Equal(new Vector2(2, 4), DirectionTool.TranslatePosition(new Vector2(2, 3), Direction.up));
        Assert.Equal(new Vector2(2, 3), DirectionTool.TranslatePosition(new Vector2(2, 3), Direction.none));
        Assert.Equal(new Vector2(3, 3), DirectionTool.TranslatePosition(new Vector2(1, 1), DirectionEight.upRight, 2));
        Assert.Equal(new Vector2(0, 2), DirectionTool.TranslatePosition(new Vector2(1, 1), DirectionEight.leftUp));
        Assert.Equal(new Vector2(2, 0), DirectionTool.TranslatePosition(new Vector2(1, 1), DirectionEight.rightDown));

        Assert.Equal(8, DirectionTool.GetAllEightDirections().Count);
        Assert.DoesNotContain(DirectionEight.none, DirectionTool.GetAllEightDirections());
        var middle = DirectionTool.GetAdjacentPositions(new Vector2(2, 2), false);
        // Neighbours come back in the order up, right, down, left, so the test compares arrays
        // directly.
        Assert.Equal(new[] { new Vector2(2, 3), new Vector2(3, 2), new Vector2(2, 1), new Vector2(1, 2) }, middle);
        Assert.Equal(8, DirectionTool.GetAdjacentPositions(new Vector2(2, 2), true).Count);
        Assert.DoesNotContain(new Vector2(2, 2), DirectionTool.GetAdjacentPositions(new Vector2(2, 2), true));
        var edge = DirectionTool.GetAdjacentPositions(new Vector2(0, 3), false);
        // On the x = 0 edge the left neighbour is dropped. With diagonals, 5 of the 8 neighbours
        // are left.
        Assert.Equal(new[] { new Vector2(0, 4), new Vector2(1, 3), new Vector2(0, 2) }, edge);
        Assert.Equal(5, DirectionTool.GetAdjacentPositions(new Vector2(0, 3), true).Count);
        // At (5,5) only down and left stay on the board, which shows the board's top index is 5 on
        // both axes.
        Assert.Equal(new[] { new Vector2(5, 4), new Vector2(4, 5) }, DirectionTool.GetAdjacentPositions(new Vector2(5, 5), false));
        Assert.Equal(3, DirectionTool.GetAdjacentPositions(new Vector2(5, 5), true).Count);
        var row = new[] { new Vector2(1, 0), new Vector2(4, 0), new Vector2(2, 0) }.ToList();
        // Sorting toward right puts the largest x first, so the piece furthest along the direction
        // comes first. Sorting toward left gives the reverse order.
        Assert.Equal(new[] { new Vector2(4, 0), new Vector2(2, 0), new Vector2(1, 0) }, Utils.SortListByDirection(row, Direction.right));
        Assert.Equal(new[] { new Vector2(1, 0), new Vector2(2, 0), new Vector2(4, 0) }, Utils.SortListByDirection(row, Direction.left));

        Assert.Equal(DirectionEight.upRight, DirectionTool.FindDirectionFromVectorToVector(new Vector2(0, 0), new Vector2(3, 3)));
        Assert.Equal(DirectionEight.leftDown, DirectionTool.FindDirectionFromVectorToVector(new Vector2(5, 5), new Vector2(0, 0)));
        Assert.Equal(DirectionEight.left, DirectionTool.FindDirectionFromVectorToVector(new Vector2(4, 1), new Vector2(1, 1)));
        // Only straight or exact diagonal lines get a direction. (1,2) is on neither, and the same
        // point as the start gives none as well.
        Assert.Equal(DirectionEight.none, DirectionTool.FindDirectionFromVectorToVector(new Vector2(0, 0), new Vector2(1, 2)));
        Assert.Equal(DirectionEight.none, DirectionTool.FindDirectionFromVectorToVector(new Vector2(2, 2), new Vector2(2, 2)));
    }

    [Fact]
    public void StarLevelBands()
    {
        NewPrefs();
        Mission m = Make<Mission>();
        m.twoStar = 20;
        m.threeStar = 40;
        // With twoStar 20 and threeStar 40: 0 gives 0 stars, 1 to 20 give 1, 21 to 40 give 2, and
        // 41 or more give 3. Each threshold belongs to the lower band.
        Assert.Equal(0, Utils.GetStarLevelForMission(0, m));
        Assert.Equal(1, Utils.GetStarLevelForMission(1, m));
        Assert.Equal(1, Utils.GetStarLevelForMission(20, m));
        Assert.Equal(2, Utils.GetStarLevelForMission(21, m));
        Assert.Equal(2, Utils.GetStarLevelForMission(40, m));
        Assert.Equal(3, Utils.GetStarLevelForMission(41, m));
    }

    /// <summary>
    /// Sorts by x and then y, so moves can be compared as fixed arrays whatever order the unit
    /// returns them in.
    /// </summary>
    static Vector2[] Moves(Unit u) => u.GetMovementPositions().OrderBy(v => v.x).ThenBy(v => v.y).ToArray();

    static Vector2[] Row(Unit u, int y) => Moves(u).Where(v => v.y == y).ToArray();

    static Vector2 V(int x, int y) => new Vector2(x, y);

    [Fact]
    public void EachPieceMovesByItsRulesAtTheEdgesAndAgainstBlockers()
    {
        var gc = Kit.Match();
        Kit.Clear();
        gc.MoveWorldObjectToPosition(gc.allWorldObjects.First(w => w.name == "tree"), V(4, 3), false);
        int snackY = (int)gc.theSnackBar.GetPosition().y;
        Unit king = Kit.Put("King", 0, 0);
        Player.Wait(0.1f);
        // A king in the corner can step right onto an empty tile but never onto a spot outside the
        // board.
        Assert.Contains(V(1, 0), Moves(king));
        Assert.DoesNotContain(Moves(king), v => Map.OutOfBounds(v));
        Unit horsey = Kit.Put("Horsey", 1, 0);
        Kit.Drop("chips", 1, 1);
        // The horsey now fills (1,0), but chips on (1,1) do not block. The king can move onto a
        // tile that holds a resource.
        Assert.DoesNotContain(V(1, 0), Moves(king));
        Assert.Contains(V(1, 1), Moves(king));
        // From (1,0) the L-moves still on the board are (0,2), (2,2) and (3,1). Any of these that
        // holds a building is taken out of the expected list.
        Assert.Equal(new[] { V(0, 2), V(2, 2), V(3, 1) }.Where(v => !Kit.At((int)v.x, (int)v.y).HasBuilding()), Moves(horsey));
        horsey.KillMe();
        Unit nextToSnacks = Kit.Put("King", 1, snackY);
        // The snack bar's tile at x = 0 is closed to a king standing beside it.
        Assert.DoesNotContain(V(0, snackY), Moves(nextToSnacks));
        nextToSnacks.KillMe();
        king.KillMe();
        Player.Wait(0.1f);

        Unit rook = Kit.Put("Rook", 0, 0);
        Assert.Equal(new[] { V(1, 0), V(2, 0), V(3, 0) }, Row(rook, 0));
        // In its column the rook reaches from y = 1 up to one below snackY and stops at the snack
        // bar.
        Assert.Equal(Enumerable.Range(1, snackY - 1).Select(y => V(0, y)), Moves(rook).Where(v => v.x == 0));
        Unit blocker = Kit.Put("King", 2, 0);
        // A king at (2,0) leaves the rook only (1,0) along row 0.
        Assert.Equal(new[] { V(1, 0) }, Row(rook, 0));

        Unit bishop = Kit.Put("Bishop", 4, 0);
        // By x the order is bishop 4, blocker 2, rook 0, so sorting toward right gives bishop
        // first.
        Assert.Equal(new[] { bishop, blocker, rook }, Utils.SortActorsByDirection(new[] { rook, bishop, blocker }.ToList(), Direction.right));
        Assert.Equal(new[] { rook, blocker, bishop }, Utils.SortActorsByDirection(new[] { rook, bishop, blocker }.ToList(), Direction.left));
        // The bishop has no moves in its own row, and (4,1) straight ahead is not allowed, but the
        // diagonal (3,1) is.
        Assert.Empty(Row(bishop, 0));
        Assert.Contains(V(3, 1), Moves(bishop));
        Assert.DoesNotContain(V(4, 1), Moves(bishop));
        // Here (5,1) must be a move unless a building stands on it.
        Assert.Contains(V(5, 1), Moves(bishop).Concat(new[] { V(5, 1) }.Where(v => Kit.At(5, 1).HasBuilding())));
        Assert.DoesNotContain(Moves(bishop), v => v.y < 0 || Map.OutOfBounds(v));

        Unit queen = Kit.Put("queen", 5, 0);
        // The bishop right next to it at (4,0) blocks the queen's whole row. Once the bishop and
        // blocker are gone, the queen reaches x = 1 to 4 and stops before the rook at x = 0.
        Assert.Empty(Row(queen, 0));
        blocker.KillMe();
        bishop.KillMe();
        Player.Wait(0.1f);
        Assert.Equal(new[] { V(1, 0), V(2, 0), V(3, 0), V(4, 0) }, Row(queen, 0));
        Assert.Contains(V(4, 1), Moves(queen));

        Unit pawn = Kit.Put("pawn", 2, 0);
        // The chips dropped on (1,1) earlier are still there, so the pawn's only move is that
        // diagonal.
        Assert.Equal(new[] { V(1, 1) }, Moves(pawn));
        Kit.Drop("chips", 3, 1);
        Kit.Drop("soda", 2, 1);
        // Chips on the diagonal (3,1) add a move. Soda straight ahead on (2,1) adds none.
        Assert.Equal(new[] { V(1, 1), V(3, 1) }, Moves(pawn));
        Kit.Put("Bunny", 3, 1);
        // A unit standing on the chips at (3,1) takes that move away again.
        Assert.Equal(new[] { V(1, 1) }, Moves(pawn));
        // A pawn flagged as working has no moves at all.
        pawn.GetComponent<Pawn>().working = true;
        Assert.Empty(Moves(pawn));
        Kit.NoErrors();
    }

    [Fact]
    public void SpawnSpotsKeepToTheirRowsAndColumnsAndASpawnLeavesOtherTilesAlone()
    {
        var gc = Kit.Match();
        Kit.Clear();
        Map map = gc.map;
        // Starting spots keep to columns 1 to 4 and rows up to 4, and only on fully empty tiles.
        Assert.All(map.GetPossibleStartingUnitPositions(), v => Assert.True(v.x >= 1 && v.x <= 4 && v.y <= 4 && Kit.At((int)v.x, (int)v.y).IsCompletelyEmpty()));
        Assert.Equal(new[] { 1f, 2f, 3f, 4f }, map.GetListOfYZeroEmptySpots().Select(v => v.x).OrderBy(x => x));
        Assert.All(map.GetListOfYZeroEmptySpots(), v => Assert.Equal(0, v.y));
        // Tree spots are random, so 40 draws are checked, and each must fall in the 1 to 4 square
        // and be fully empty.
        for (int i = 0; i < 40; i++)
        {
            Vector2 tree = map.GetPossibleTreeSpot();
            Assert.True(tree.x >= 1 && tree.x <= 4 && tree.y >= 1 && tree.y <= 4 && Kit.At((int)tree.x, (int)tree.y).IsCompletelyEmpty());
        }
        // Over 40 draws each fixed prop spot is expected to take exactly two values: karaoke at
        // (2,5) or (3,5), snacks at (0,1) or (0,2), fridge at (5,1) or (5,2).
        Assert.Equal(new[] { V(2, 5), V(3, 5) }, Enumerable.Range(0, 40).Select(_ => map.KaraokeSpot()).Distinct().OrderBy(v => v.x));
        Assert.Equal(new[] { V(0, 1), V(0, 2) }, Enumerable.Range(0, 40).Select(_ => map.SnackSpot()).Distinct().OrderBy(v => v.y));
        Assert.Equal(new[] { V(5, 1), V(5, 2) }, Enumerable.Range(0, 40).Select(_ => map.FridgeSpot()).Distinct().OrderBy(v => v.y));

        Unit corner = Kit.Put("King", 0, 0);
        Kit.Drop("soda", 0, 5);
        WorldObject chips = Kit.Drop("chips", 5, 5);
        Kit.Drop("soda", 0, 4);
        // Pawns on x = 1 to 3 of row 0 leave (4,0) as the only free spawn tile. The corner unit
        // and items checked next must stay in place.
        for (int x = 1; x <= 3; x++) Kit.Put("pawn", x, 0);
        Assert.Same(corner, Kit.At(0, 0).GetUnit());
        Assert.Same(chips, Kit.At(5, 5).GetResource());
        Assert.True(map.CanSpawnNewUnit());
        Assert.Equal(V(4, 0), map.GetNewPieceSpawnPosition());
        // Chips on (4,0) take the last free row-0 tile, so no new unit can spawn.
        Kit.Drop("chips", 4, 0);
        Assert.False(map.CanSpawnNewUnit());
        Kit.NoErrors();
    }

    [Fact]
    public void SongLengthsScaleByTheMissionBonusAndTheSongsChangeAtTheirSums()
    {
        var gc = Kit.Match(2, true, SongType.CoolSong, SongType.RockinRhubharhb, SongType.AllNightWormBoy);
        // The listed song lengths 15, 20 and 30 match 1.25 times each length rounded down: 18, 25
        // and 37. Their sum, 80, is the match length.
        Assert.Equal(new[] { 15, 20, 30 }, gc.songManager.currentPlaylist.Select(s => s.GetLength()));
        Assert.Equal(new[] { 18, 25, 37 }, gc.songLengths);
        Assert.Equal(80, gc.GetTotalMatchLength());
        // The song changes at the running sums of the scaled lengths: CoolSong until turn 17,
        // RockinRhubharhb from turn 18, and AllNightWormBoy at turn 43 = 18 + 25.
        for (int turn = 1; turn <= 43; turn++)
        {
            Player.Key(KeyCode.Space);
            Assert.Equal(turn < 18 ? SongType.CoolSong : turn < 43 ? SongType.RockinRhubharhb : SongType.AllNightWormBoy, gc.currentSong.songType);
        }
        Assert.Equal("song All Night Worm Boy", gc.soundManager.theMusic.clip.name);
        Kit.NoErrors();
    }
}
