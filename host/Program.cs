// The start: does Unity's part and no more. It loads the first scene list, runs the game at 60 frames a
// second of game time and takes typed lines from standard input, printing what the player sees after each.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        // The save (database and PlayerPrefs) lives in the folder GAME_SAVE_DIR names; a fresh folder is a first launch.
        string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Path.GetFullPath(string.IsNullOrEmpty(save) ? "save" : save));

        EngineDriver.Start("Start");
        EngineDriver.Run(1f);
        Console.WriteLine(EngineDriver.Show());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            string[] words = line.Split(' ');
            string rest = line.Substring(words[0].Length).Trim();
            string error = null;
            switch (words[0])
            {
                case "show": break;
                case "quit": return 0;
                case "wait": EngineDriver.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "click": error = EngineDriver.Click(rest); break;
                case "press":
                    int cut = rest.LastIndexOf(' ');
                    error = EngineDriver.Press(rest.Substring(0, cut), rest.Substring(cut + 1) == "down");
                    break;
                case "key":
                    EngineDriver.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), words[2] == "down");
                    EngineDriver.Frame();
                    break;
                case "focus": EngineDriver.Focus(words[1] == "on"); break;
                default: error = "unknown command"; break;
            }
            if (error != null) Console.WriteLine("! " + error);
            Console.WriteLine(EngineDriver.Show());
        }
        return 0;
    }
}
