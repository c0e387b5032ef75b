/*
 * Parses the options, passes them to Player.Begin, then echoes each non-blank input line after ">
 * " and hands its words to Run, printing the command list when Run returns false. A bad option, an
 * option with no value or a scene outside 0-4 prints the usage line and returns before the game
 * starts. EngineLoop.quit is checked before each read, so once the game quits, any input left is
 * not read.
 */
using System;
using UnityEngine;

// Starts at scene 0 (or --scene N) and reads commands from standard input, one a line, until the
// input ends or the game quits. Options: --scene N, --seed N, --prefs FILE, --dev.
static class Program
{
    static void Main(string[] args)
    {
        int scene = 0;
        int? seed = null;
        string prefs = null;
        bool dev = false;
        try
        {
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    // The ++i takes the next argument as the value; a flag given last has none, so
                    // args[++i] throws and the catch prints the usage line.
                    case "--scene": scene = int.Parse(args[++i]); break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    case "--prefs": prefs = args[++i]; break;
                    case "--dev": dev = true; break;
                    default: throw new FormatException();
                }
            }
            if (scene < 0 || scene > 4) throw new FormatException();
        }
        catch (Exception)
        {
            Console.WriteLine("Options: --scene 0-4, --seed N, --prefs FILE, --dev");
            return;
        }
        Player.Begin(scene, seed, prefs, dev);
        string line;
        while (!EngineLoop.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            // Runs of spaces give no empty words, so "click  3 4" becomes click, 3, 4; the echo
            // above still shows the line as typed.
            if (!Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                Console.WriteLine("Can't do that: " + line + " (commands: wait SECONDS, key NAME, click X Y, click NAME, press NAME METHOD [ARG], show)");
        }
        if (EngineLoop.quit) Console.WriteLine("The game quit.");
    }

    static bool Run(string[] c)
    {
        switch (c[0])
        {
            case "wait" when c.Length == 2 && float.TryParse(c[1], out float seconds):
                Player.Wait(seconds);
                return true;
            case "key" when c.Length == 2 && Enum.TryParse(c[1], true, out KeyCode key):
                Player.Key(key);
                return true;
            // This case is tried before the one-word click, so two whole numbers mean a point;
            // "click 3 x" fails the parse, matches no case, and Run returns false.
            case "click" when c.Length == 3 && int.TryParse(c[1], out int x) && int.TryParse(c[2], out int y):
                return Player.Click(x, y);
            case "click" when c.Length == 2:
                return Player.Click(c[1]);
            case "press" when c.Length == 3 || c.Length == 4:
                return Player.Press(c[1], c[2], c.Length == 4 ? c[3] : null);
            case "show" when c.Length == 1:
                Console.Write(Player.Show());
                return true;
        }
        return false;
    }
}
