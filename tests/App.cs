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
            if (Folder != null && Directory.Exists(Folder)) Directory.Delete(Folder, true);
            Folder = Path.Combine(Path.GetTempPath(), "app-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
        }
        Application.SetPersistentDataPath(Folder);
        Debug.Echo = false;
        Debug.Lines.Clear();
        Scene.Build();
        PlayerLoop.Run(seconds);
    }

    /// <summary>Starts once as a new user, saves the user as a returning one (after the given changes) and
    /// starts again: the app opens on the welcome back screen.</summary>
    public static void StartReturningUser(Action<UserDataItem> change = null, float seconds = 3f)
    {
        Start(seconds: 0.1f);
        UserData.Current.Data.IsNewUser = false;
        if (change != null) change(UserData.Current.Data);
        UserData.Current.SaveData();
        Start(freshFolder: false, seconds: seconds);
    }

    public static string SaveFile { get { return Path.Combine(Folder, "UserData.dat"); } }

    public static void Run(float seconds = 3f) { PlayerLoop.Run(seconds); }

    public static string Screen { get { return UIManager.Instance.GetCurrentUI(); } }
}
