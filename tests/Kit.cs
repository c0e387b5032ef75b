using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Starts the program's own scenes for a test, with its own prefs file and seed, and reads the game.
static class Kit
{
    public static string prefs;

    // A new, empty prefs file for the test.
    public static string NewPrefs()
    {
        File.Delete(prefs = Path.Combine(Path.GetTempPath(), "game-test-prefs.txt"));
        return prefs;
    }

    public static void Begin(int scene, bool dev = false, bool keepPrefs = false)
    {
        if (!keepPrefs) NewPrefs();
        Player.Begin(scene, 1, prefs, dev);
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static DataManager Data => Find<DataManager>();

    public static GameController Gc => Find<GameController>();

    // The match of that mission, after its intro and opening dialogue, on the player's turn.
    public static GameController Match(int mission = 0, bool dev = true, params SongType[] playlist)
    {
        Begin(4, dev);
        Data.ClearAllData();
        Data.SaveCurrentMission(mission);
        if (playlist.Length > 0) Data.SavePlaylist(playlist.Select(t => Find<SongManager>().allGameSongs.First(s => s.songType == t)).ToList());
        Player.Wait(dev ? 3 : 8);
        for (int i = 0; i < 8 && Gc.currentMode != GameMode.playerTurn; i++) Player.Press("GameController", "AdvanceDialogue");
        Player.Wait(0.1f);
        Assert.Equal(GameMode.playerTurn, Gc.currentMode);
        return Gc;
    }

    // The player clicks a piece, then a tile, and the move plays out.
    public static void Move(int x, int y, int toX, int toY)
    {
        Player.Click(x, y);
        Player.Wait(Player.Step);
        Player.Click(toX, toY);
        Player.Wait(1.2f);
    }

    public static Tile At(int x, int y) => Gc.map.GetTile(new Vector2(x, y));

    // Takes the pieces and snacks off the board with the game's own calls; buildings stay.
    public static void Clear()
    {
        foreach (WorldObject w in Gc.allWorldObjects.ToList())
        {
            if (w.GetComponent<Unit>()) w.KillMe();
            else if (w.GetComponent<Resource>()) w.GetComponent<Resource>().RemoveResource();
        }
        Player.Wait(Player.Step);
    }

    public static Unit Put(string name, int x, int y) => Gc.SpawnWorldObject(name, new Vector2(x, y)).GetComponent<Unit>();

    public static WorldObject Drop(string name, int x, int y) => Gc.SpawnWorldObject(name, new Vector2(x, y)).GetComponent<WorldObject>();

    public static int Count(string name) => Gc.allWorldObjects.Count(w => w.name == name);

    public static string TextEvents => string.Join("|", EngineLoop.Objects.Where(g => g.GetComponent<TextEvent>()).Select(g => g.GetComponent<TextEvent>().text.text));

    public static string Message => Gc.ui.tutorialText.text;

    public static string Shown(string name) => Player.Find(name)?.GetComponent<TMPro.TextMeshProUGUI>().text;

    public static void NoErrors() => Assert.True(EngineLoop.errors.Count == 0, string.Join("\n", EngineLoop.errors));
}
