using System;
using System.IO;
using UnityEngine;

/// <summary>Starts the app as the player does, in a persistent data folder of the test's own.</summary>
public static class App
{
    public static string Folder { get; private set; }

    public static void Start(bool freshFolder = true, float seconds = 3f)
    {
        if (freshFolder || Folder == null)
        {
            Folder = Path.Combine(Path.GetTempPath(), "app-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
        }
        Application.SetPersistentDataPath(Folder);
        Debug.Echo = false;
        Debug.Lines.Clear();
        Scene.Build();
        PlayerLoop.Run(seconds);
    }

    public static string SaveFile { get { return Path.Combine(Folder, "UserData.dat"); } }

    public static void Run(float seconds = 3f) { PlayerLoop.Run(seconds); }

    public static string Screen { get { return UIManager.Instance.GetCurrentUI(); } }
}
