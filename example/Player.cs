/*
 * Drives the engine loop the way a player would. Begin resets the loop and loads a scene, Wait and
 * Key advance it in frames of fixed length, and Click, Press and Find reach objects by board
 * position or by name. Show renders the current state as text and clears the list of played
 * sounds, so each report lists only sounds since the previous Show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;

// The engine's part for a player: frames at a fixed step, keys, clicks on colliders, UI buttons,
// and the screen as text.
public static class Player
{
    /// <summary>
    /// One step is 1/64 of a second, 0.015625, so one second of play is 64 frames.
    /// </summary>
    public const float Step = 1f / 64f;

    public static void Begin(int scene = 0, int? seed = null, string prefs = null, bool dev = false)
    {
        // The loop is reset before seeding and scene registration, so the scene loads onto fresh
        // state. A null seed leaves Random as it is.
        EngineLoop.Reset();
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        if (prefs != null) PlayerPrefs.filePath = prefs;
        Scenes.devMode = dev;
        Scenes.Register();
        EngineLoop.LoadScene(scene);
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds / Step rounded: Wait(0.5) runs 32 frames, Wait(0.01) runs 1
        // and Wait(0.005) runs none. The loop also stops as soon as the game quits.
        for (int i = 0; i < Math.Round(seconds / Step) && !EngineLoop.quit; i++) EngineLoop.Frame(Step);
    }

    /// <summary>
    /// A key press is exactly one frame with that key down.
    /// </summary>
    public static void Key(KeyCode key) => EngineLoop.Frame(Step, key);

    /// <summary>
    /// An active object is always preferred. An inactive one is returned only when inactiveToo is
    /// set and no active object has the name. Ties go to the first in EngineLoop.Objects.
    /// </summary>
    public static GameObject Find(string name, bool inactiveToo = false)
        => EngineLoop.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy)
           ?? (inactiveToo ? EngineLoop.Objects.FirstOrDefault(g => g.name == name) : null);

    // The match tile at board position x, y gets the mouse click.
    public static bool Click(int x, int y)
    {
        var gc = UnityEngine.Object.FindObjectOfType<GameController>();
        // Returns false with no controller, no grid yet, or a position off the board. Otherwise
        // OnMouseDown goes to that tile's object.
        if (gc == null || gc.map.newGrid == null || Map.OutOfBounds(new Vector2(x, y))) return false;
        gc.map.GetTile(new Vector2(x, y)).gameObject.SendMessage("OnMouseDown");
        return true;
    }

    public static bool Click(string name)
    {
        // Only active objects are found, so a hidden object cannot be clicked and false is
        // returned.
        GameObject g = Find(name);
        g?.SendMessage("OnMouseDown");
        return g != null;
    }

    // What a UI button does: calls the method on the object, or on the first of its active children
    // that has it. A button may target an inactive object, as a panel's opener does.
    public static bool Press(string name, string method, string arg = null)
    {
        GameObject g = Find(name, true);
        if (g == null) return false;
        // Searches depth first over the object and its active descendants. On each object the
        // components are tried first, then the GameObject itself. The first public method with the
        // right name and with no parameters, or exactly one when arg is given, wins.
        foreach (GameObject o in Tree(g))
            foreach (object target in o.GetComponents<object>().Append(o))
            {
                MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m == null) continue;
                // The string is converted to the parameter's type, e.g. "2" becomes the int 2 for
                // an int parameter.
                object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType) };
                EngineLoop.Guard(() => m.Invoke(target, args));
                return true;
            }
        return false;
    }

    static IEnumerable<GameObject> Tree(GameObject g)
    {
        // The root is always yielded, even when inactive. Only children whose activeSelf is true
        // are descended into, so an inactive child's whole subtree is skipped.
        yield return g;
        for (int i = 0; i < g.transform.childCount; i++)
            if (g.transform.GetChild(i).gameObject.activeSelf)
                foreach (GameObject c in Tree(g.transform.GetChild(i).gameObject)) yield return c;
    }

    public static string Show()
    {
        // The header always shows the scene index and window size, even outside a match.
        var s = new StringBuilder($"scene {EngineLoop.sceneIndex}, window {Screen.width}x{Screen.height}\n");
        var gc = UnityEngine.Object.FindObjectOfType<GameController>();
        if (gc != null && gc.map.newGrid != null)
        {
            s.Append($"turn {gc.turnCount}, mode {gc.currentMode}, happiness {gc.happiness}\n");
            s.Append("board (* move here, + skill target, ~ music, ! highlighted):\n");
            // Rows print from y 5 down to 0, so the top row comes first. Each row lists x 0 to 5,
            // which assumes a 6 by 6 grid.
            for (int y = 5; y >= 0; y--)
            {
                s.Append(y);
                for (int x = 0; x < 6; x++)
                {
                    Tile t = gc.map.newGrid[x, y];
                    // A cell joins the unit, building and resource names with "/" and appends any
                    // markers. An empty cell prints ".", and every cell is padded to 14
                    // characters.
                    string cell = string.Join("/", new[] { t.unit, t.building, t.resource }.Where(o => o != null).Select(o => o.name));
                    if (t.selectionBoxGraphic.activeSelf) cell += "*";
                    if (t.selectionBoxGraphic_Building.activeSelf) cell += "+";
                    if (t.hasMusic) cell += "~";
                    if (t.tutorialHighlight.activeSelf) cell += "!";
                    s.Append(" | ").Append((cell.Length == 0 ? "." : cell).PadRight(14));
                }
                s.Append('\n');
            }
        }
        s.Append("texts:\n");
        // Only active objects with non-empty text are listed, with line breaks flattened to
        // spaces.
        foreach (GameObject g in EngineLoop.Objects.Where(g => g.activeInHierarchy))
        {
            var text = g.GetComponent<TextMeshProUGUI>();
            if (text != null && text.text.Length > 0) s.Append($"  {g.name}: {text.text.Replace("\n", " ")}\n");
        }
        // Music is read from the first SoundManager found. "none" is printed when there is no
        // manager or the music is not playing.
        var music = EngineLoop.Objects.Select(g => g.GetComponent<SoundManager>()).FirstOrDefault(m => m != null)?.theMusic;
        s.Append("music: ").Append(music != null && music.isPlaying ? music.clip?.name : "none").Append('\n');
        // Lists every clip played since the last clear except the current music clip, then clears
        // the list.
        s.Append("sounds: ").Append(string.Join(", ", AudioSource.played.Where(c => c != null && c != music?.clip).Select(c => c.name))).Append('\n');
        AudioSource.played.Clear();
        string[] panels = { "Options", "HelpPanel", "PauseBack", "ChoosePiece", "MatchEnd", "QuitScreen", "PlaylistManager" };
        // A panel is listed only while an active object with that exact name exists.
        s.Append("panels open: ").Append(string.Join(", ", panels.Where(p => Find(p) != null))).Append('\n');
        string[] marks = { "DontRemindX", "MusicOffPizza", "SoundOffPizza", "Star1", "Star2", "Star3", "LitStar" };
        s.Append("marks shown: ").Append(string.Join(", ", marks.Where(p => Find(p) != null))).Append('\n');
        return s.ToString();
    }
}
