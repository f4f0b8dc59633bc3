using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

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

    /// <summary>A returning user (or a new one past the intro) runs the Natural style's look from Browse Looks, the
    /// style bought by the test's own receipt (which only Browse Looks reads): the stage overview opens on its first
    /// stage (a new user's mannequin builder first).</summary>
    public static void RunLook(bool newUser = false)
    {
        if (newUser) Start(seconds: 9f);
        else StartReturningUser();
        UnityPurchasing.SetReceiptForTest(IAPManager.PurchaseID_NaturalStyle, "test receipt");
        try
        {
            UIManager.Instance.ShowBrowseLooks(false, false, DataManager.Instance.Styles.GetStyle(StringIDs.ID_STYLE_NATURAL));
            Assert.Null(Commands.Run("UIBrowseLooks.RunLook"));
        }
        finally { UnityPurchasing.ClearReceiptsForTest(); }
        Run(0.5f);
    }

    /// <summary>A returning user whose Natural look is saved at that stage, with the stages done before it, resumes
    /// it from the Look Book.</summary>
    public static void ResumeLook(string stage, params string[] completed)
    {
        StartReturningUser(data =>
        {
            var style = DataManager.Instance.Styles.GetStyle(StringIDs.ID_STYLE_NATURAL);
            data.NewLook(style, style.Looks[0]);
            data.UpdateLookProgress(style.Looks[0].LookID, style.StageFlowData.GetStageByID(stage), completed);
        });
        ResumeSavedLook();
    }

    /// <summary>Main menu, Look Book, the first saved look's row: the stage overview opens where it was left.</summary>
    public static LookBookElement ResumeSavedLook()
    {
        UIManager.Instance.ShowMainMenu(false, false);
        UIManager.Instance.MainMenu.ShowLookBook();
        var row = UIManager.Instance.LookBook.Scroller.Content.GetComponentsInChildren<LookBookElement>()[0];
        row.OnClick();
        Run(0.5f);
        Assert.Equal("Makeup Stage Overview", Screen);
        return row;
    }

    /// <summary>The stage overview's answers shown.</summary>
    public static string[] Answers()
    {
        return UIManager.Instance.StageOverview.Answers.Where(a => a.gameObject.activeSelf).Select(a => a.AnswerText.text).ToArray();
    }

    /// <summary>On through the required products to the tutorial.</summary>
    public static void ToTutorial()
    {
        for (int i = 0; i < 3 && Screen == "Required Products"; i++) UIManager.Instance.RequiredProducts.OnNext();
        Assert.Equal("Makeup Tutorial", Screen);
    }

    /// <summary>View the overview's stage, then on to its tutorial.</summary>
    public static void ViewStage()
    {
        UIManager.Instance.StageOverview.Answers[0].OnSelect();
        Run(1.5f);
        ToTutorial();
    }
}
