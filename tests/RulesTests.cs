using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules that need no scene: saves, directions and star bands.
public class RulesTests
{
    static string NewPrefs()
    {
        EngineLoop.Reset();
        string path = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName());
        PlayerPrefs.filePath = path;
        return path;
    }

    static T Make<T>() where T : Component, new() => new GameObject(typeof(T).Name).AddComponent<T>();

    [Fact]
    public void DataManagerSavesSurviveANewDataManagerAndClearAllDataRestoresDefaults()
    {
        string path = NewPrefs();
        DataManager data = Make<DataManager>();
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

        EngineLoop.Reset();
        PlayerPrefs.filePath = path;
        DataManager again = Make<DataManager>();
        EngineLoop.Frame(0.1f);
        Assert.False(again.GetMusicEnabled());
        Assert.False(again.GetSoundEnabled());
        Assert.True(again.MissionUnlocked(2));
        Assert.True(again.MissionUnlocked(1));
        Assert.False(again.MissionUnlocked(3));
        Assert.Equal(3, PlayerPrefs.GetInt(again.GetMissionStringForLevel(1)));
        Assert.Equal(77, again.GetMissionHigh(1));
        Assert.Equal(0, again.GetMissionHigh(2));
        Assert.Equal(5, again.GetStars());
        Assert.Equal(2, again.LoadCurrentMission());
        Assert.True(again.GetSongUnlocked(3));
        Assert.Equal(new[] { SongType.CoolSong, SongType.MagicNNice, SongType.GhoulishAppearance }, again.LoadPlaylist());

        again.Set_JUSTCOMPLETEDMISSION();
        again.ClearAllData();
        Assert.True(again.GetMusicEnabled() && again.GetSoundEnabled());
        Assert.True(again.MissionUnlocked(0));
        Assert.False(again.MissionUnlocked(1) || again.MissionUnlocked(2));
        Assert.False(again.Check_JUSTCOMPLETEDMISSION());
        Assert.Equal(0, again.LoadCurrentMission());
        Assert.Equal(0, again.GetStars());
        Assert.Equal(0, again.GetMissionHigh(1));
        Assert.False(again.GetSongUnlocked(3));
        Assert.Equal(new[] { SongType.RockinRhubharhb, SongType.RockinRhubharhb, SongType.RockinRhubharhb }, again.LoadPlaylist());
        Assert.True(again.HasBeenInitialized());
    }

    [Fact]
    public void DirectionToolTranslatesFindsNeighboursInsideTheBoardAndFindsDirections()
    {
        Assert.Equal(new Vector2(0, 3), DirectionTool.TranslatePosition(new Vector2(2, 3), Direction.left, 2));
        Assert.Equal(new Vector2(2, 4), DirectionTool.TranslatePosition(new Vector2(2, 3), Direction.up));
        Assert.Equal(new Vector2(2, 3), DirectionTool.TranslatePosition(new Vector2(2, 3), Direction.none));
        Assert.Equal(new Vector2(3, 3), DirectionTool.TranslatePosition(new Vector2(1, 1), DirectionEight.upRight, 2));
        Assert.Equal(new Vector2(0, 2), DirectionTool.TranslatePosition(new Vector2(1, 1), DirectionEight.leftUp));
        Assert.Equal(new Vector2(2, 0), DirectionTool.TranslatePosition(new Vector2(1, 1), DirectionEight.rightDown));

        Assert.Equal(8, DirectionTool.GetAllEightDirections().Count);
        Assert.DoesNotContain(DirectionEight.none, DirectionTool.GetAllEightDirections());
        var middle = DirectionTool.GetAdjacentPositions(new Vector2(2, 2), false);
        Assert.Equal(new[] { new Vector2(2, 3), new Vector2(3, 2), new Vector2(2, 1), new Vector2(1, 2) }, middle);
        Assert.Equal(8, DirectionTool.GetAdjacentPositions(new Vector2(2, 2), true).Count);
        Assert.DoesNotContain(new Vector2(2, 2), DirectionTool.GetAdjacentPositions(new Vector2(2, 2), true));
        var edge = DirectionTool.GetAdjacentPositions(new Vector2(0, 3), false);
        Assert.Equal(new[] { new Vector2(0, 4), new Vector2(1, 3), new Vector2(0, 2) }, edge);
        Assert.Equal(5, DirectionTool.GetAdjacentPositions(new Vector2(0, 3), true).Count);
        Assert.Equal(new[] { new Vector2(5, 4), new Vector2(4, 5) }, DirectionTool.GetAdjacentPositions(new Vector2(5, 5), false));
        Assert.Equal(3, DirectionTool.GetAdjacentPositions(new Vector2(5, 5), true).Count);

        Assert.Equal(DirectionEight.upRight, DirectionTool.FindDirectionFromVectorToVector(new Vector2(0, 0), new Vector2(3, 3)));
        Assert.Equal(DirectionEight.leftDown, DirectionTool.FindDirectionFromVectorToVector(new Vector2(5, 5), new Vector2(0, 0)));
        Assert.Equal(DirectionEight.left, DirectionTool.FindDirectionFromVectorToVector(new Vector2(4, 1), new Vector2(1, 1)));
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
        Assert.Equal(0, Utils.GetStarLevelForMission(0, m));
        Assert.Equal(1, Utils.GetStarLevelForMission(1, m));
        Assert.Equal(1, Utils.GetStarLevelForMission(20, m));
        Assert.Equal(2, Utils.GetStarLevelForMission(21, m));
        Assert.Equal(2, Utils.GetStarLevelForMission(40, m));
        Assert.Equal(3, Utils.GetStarLevelForMission(41, m));
    }
}
