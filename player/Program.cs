// The start: does the Unity player's part for the app's scripts (see README). Builds the scene, runs the
// frame loop and takes typed commands `Type.Method [args]` (`Type#N.Method [args]`) on standard input, as taps on buttons.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>Game time run after each command.</summary>
    public const float SecondsPerCommand = 3f;
    /// <summary>Game time run after the start: the new user's intro plays out.</summary>
    public const float StartSeconds = 4f;

    public static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--persistent-data") Application.SetPersistentDataPath(args[i + 1]);
        Debug.Echo = false;
        Scene.Build();
        int printed = 0;
        PlayerLoop.Run(StartSeconds);
        printed = _print(printed);
        string line;
        while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            if (line == "quit") break;
            string refused = null;
            if (line != "wait") try { refused = Commands.Run(line); }
            catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
            if (refused != null) { Console.WriteLine("! " + refused); continue; }
            PlayerLoop.Run(SecondsPerCommand);
            printed = _print(printed);
        }
    }

    static int _print(int from)
    {
        for (int i = from; i < Debug.Lines.Count; i++) Console.WriteLine(Debug.Lines[i]);
        Console.WriteLine("[screen: " + UIManager.Instance.GetCurrentUI() + "]");
        Console.WriteLine("[texts: " + Commands.ScreenTexts() + "]");
        return Debug.Lines.Count;
    }
}
