/*
 * Checks the start sequence. It covers which state and screen a new or returning user gets, that
 * saved fields survive a save and restart, and that an unreadable save is deleted so the user
 * starts new. It also covers an offline start that offers a retry and finishes once the check
 * succeeds, and that the save binder resolves only the types it expects.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewUserGetsTheConsultation()
    {
        App.Start();
        Assert.Contains(Debug.Lines, l => l.StartsWith("Database Loaded"));
        Assert.Equal(AppState.NewUser, AppController.Instance.State);
        Assert.True(UserData.Current.Data.IsNewUser);
        Assert.False(UIManager.Instance.LoadScreen.gameObject.activeSelf);
        Assert.Equal("Intro Screen", App.Screen);
        // After five seconds the intro moves on to the questions screen by itself.
        App.Run(5f);
        Assert.Equal("Questions Screen", App.Screen);
    }

    [Fact]
    public void ReturningUserGetsTheStartMenuWithTheSaveReadBack()
    {
        App.Start();
        var data = UserData.Current.Data;
        // Fields are changed on the loaded data and then saved; the restart against the same
        // folder reads them back.
        data.IsNewUser = false;
        data.LeftHanded = true;
        data.VoiceVolume = 30;
        data.GetActiveMannequin().ManneqinName = "Mine";
        data.GetActiveMannequin().NoseShape = DataManager.Instance.Features.NoseShapes.Features[2];
        var style = DataManager.Instance.Styles.Styles[1];
        data.NewLook(style, style.Looks[1]);
        UserData.Current.SaveData();

        App.Start(freshFolder: false);
        Assert.Equal(AppState.ExsistingUser, AppController.Instance.State);
        Assert.Equal("Welcome Back", App.Screen);
        data = UserData.Current.Data;
        Assert.True(data.LeftHanded);
        Assert.Equal(30, data.VoiceVolume);
        Assert.Equal("Mine", data.GetActiveMannequin().ManneqinName);
        Assert.Equal("ID_Nose_Long", data.GetActiveMannequin().NoseShape.FeatureID);
        Assert.Equal(style.Looks[1].LookID, Assert.Single(data.Looks).Look.LookID);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void CorruptSaveIsDeletedAndTheUserStartsNew()
    {
        App.Start();
        // Text that is not a save makes the load fail; the file is deleted and the user starts as
        // new.
        File.WriteAllText(App.SaveFile, "not a save");
        App.Start(freshFolder: false);
        Assert.Contains(Debug.Lines, l => l.Contains("File Corrupted"));
        Assert.False(File.Exists(App.SaveFile));
        Assert.Equal(AppState.NewUser, AppController.Instance.State);
    }

    [Fact]
    public void OfflineStartOffersTryAgainAndLoadsTheStoreOnceOnline()
    {
        // The connectivity check is pointed at a file URI in the test folder that does not exist
        // yet, so creating that file later lets the check succeed.
        App.Start(seconds: 0f);
        var check = Path.Combine(App.Folder, "online");
        Config.INTERNET_CHECK_URL = new System.Uri(check).AbsoluteUri;
        App.Run(4f);
        var ui = UIManager.Instance;
        Assert.True(ui.LoadScreen.gameObject.activeSelf);
        Assert.StartsWith("Could not connect to the Internet", ui.QuestionPopup.Question.text);
        // With the file in place, Yes retries; the store initialises, the loading screen clears
        // and the intro follows.
        File.WriteAllText(check, "");
        ui.QuestionPopup.OnYes();
        Assert.Contains("OnInitialized: PASS", Debug.Lines);
        Assert.False(ui.LoadScreen.gameObject.activeSelf);
        Assert.Equal("Intro Screen", App.Screen);
    }

    [Fact]
    public void SaveBinderRefusesAnUnexpectedType()
    {
        var binder = new UserSaveDataBinder();
        // The binder resolves MannequinSaveData to itself and throws SerializationException for a
        // type outside its expected set, here FileInfo.
        Assert.Equal(typeof(MannequinSaveData), binder.BindToType(typeof(MannequinSaveData).Assembly.FullName, typeof(MannequinSaveData).FullName));
        Assert.Throws<SerializationException>(() => binder.BindToType(typeof(FileInfo).Assembly.FullName, typeof(FileInfo).FullName));
    }
}
