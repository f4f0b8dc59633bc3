/*
 * Exercises, as a returning user, the main menu and the screens it opens: navigation and back,
 * personal settings, clearing the save, restoring purchases, tips, glossary, the how-to-use guide,
 * the about links and the shared question popup. Most tests start from _openMenu and check
 * App.Screen after each press. Where a screen does timed work, such as delayed popups, voice clips
 * or loading, App.Run advances the player loop before the asserts. Settings tests read live
 * component state (camera scale, AudioSource volume, mixer parameter) and restart against the same
 * folder to see what was saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>Starts as a returning user (on the welcome back screen) and opens the main menu.</summary>
    static UIManager _openMenu()
    {
        // The welcome back screen stays underneath the menu, so Back from the menu returns to it.
        App.StartReturningUser();
        UIManager.Instance.MainMenu.ShowMenu();
        return UIManager.Instance;
    }

    static string[] _titles(Transform list)
    {
        // GetComponentsInChildren walks the hierarchy depth first, so the titles come back in the
        // order the rows sit under the given transform.
        return list.GetComponentsInChildren<StackItem>().Select(i => i.Title.text).ToArray();
    }

    [Fact]
    public void MainMenuButtonsOpenTheirScreensAndBackReturns()
    {
        var ui = _openMenu();
        var menu = ui.MainMenu;
        // Each pair holds a menu action and the screen name the app reports for it; after each
        // one, ShowPrevious must bring back the main menu.
        var buttons = new (Action press, string screen)[]
        {
            (menu.ShowHowtoUse, "UIHowtoUse"), (menu.ShowLookBook, "Look Book"), (menu.ShowPersonalSettings, "Personal Settings"),
            (menu.ShowWishlist, "Wish List"), (menu.ShowTipsAndTricks, "Tips & Ticks"), (menu.ShowGlossary, "UIGlossary"),
        };
        foreach (var button in buttons)
        {
            button.press();
            App.Run(1f);
            Assert.Equal(button.screen, App.Screen);
            ui.ShowPrevious();
            Assert.Equal("Main Menu", App.Screen);
        }
        menu.Back();
        Assert.Equal("Welcome Back", App.Screen);

        // About and the builder open at once, with no loop time needed.
        menu.ShowMenu();
        menu.ShowAbout();
        Assert.Equal("About", App.Screen);
        menu.ShowMenu();
        menu.ShowEditMannequin();
        Assert.Equal("Mannequin Builder", App.Screen);

        // In a tutorial the builder opens only once the user agrees to stop it.
        AppController.Instance.SetState(AppState.InTutorials);
        // With the state forced to InTutorials, asking for the builder shows a question and leaves
        // the main menu showing; No keeps the menu.
        menu.ShowMenu();
        menu.ShowEditMannequin();
        App.Run(1f);
        Assert.Equal("Main Menu", App.Screen);
        Assert.Equal("This action will stop your currently active tutorial. Do you wish to continue?", ui.QuestionPopup.Question.text);
        ui.QuestionPopup.OnNo();
        Assert.Equal("Main Menu", App.Screen);
        menu.ShowEditMannequin();
        App.Run(1f);
        ui.QuestionPopup.OnYes();
        Assert.Equal("Mannequin Builder", App.Screen);
        // Agreeing also moves the app state from InTutorials to MainMenu.
        Assert.Equal(AppState.MainMenu, AppController.Instance.State);
        // ShowPrevious from a builder opened this way stays on the builder.
        ui.ShowPrevious();
        Assert.Equal("Mannequin Builder", App.Screen);
    }

    [Fact]
    public void SettingsApplyHandednessAndVolumesAtOnce()
    {
        var ui = _openMenu();
        ui.MainMenu.ShowPersonalSettings();
        var settings = ui.UserSettings;
        // The voice slider opens at the saved default of 80.
        Assert.Equal(80f, settings.VoiceSlider.value);

        // Left-handed mode mirrors the camera by setting its x scale to -1 and swaps which hand
        // image carries the active colour.
        settings.SetHandedness(true);
        Assert.Equal(-1f, CameraController.Instance.transform.localScale.x);
        Assert.Equal(settings.Active, settings.LeftHandImage.color);
        Assert.Equal(settings.InActive, settings.RightHandImage.color);

        // Slider values take effect at once. Voice and effects set their AudioSource volumes as
        // value/100 (30 gives 0.3, 20 gives 0.2), and the music slider sets the mixer parameter,
        // which reads 10 for a value of 40.
        settings.VoiceSlider.value = 30;
        settings.EffectsSlider.value = 20;
        settings.MusicSlider.value = 40;
        Assert.Equal(0.3f, AudioManager.Instance.GetComponent<AudioSource>().volume, 3);
        Assert.Equal(0.2f, SoundEffectFiles.Instance.GetComponent<AudioSource>().volume, 3);
        float music;
        Assert.True(settings.Mixer.GetFloat(MusicFiles.MUSIC_PARAMETER, out music));
        Assert.Equal(10f, music);
        Assert.Equal(new[] { 30, 20, 40 }, new[] { settings.VoiceVol, settings.EffectVol, settings.MusicVol });
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void SettingsBackRevertsAndSaveKeeps()
    {
        var ui = _openMenu();
        ui.MainMenu.ShowPersonalSettings();
        var settings = ui.UserSettings;
        settings.SetHandedness(true);
        settings.VoiceSlider.value = 30;
        settings.EffectsSlider.value = 20;
        // Back discards the unsaved changes: the data keeps false, 80 and 80, and the camera scale
        // returns to 1.
        settings.OnBack();
        Assert.Equal("Main Menu", App.Screen);
        var data = UserData.Current.Data;
        Assert.Equal((false, 80, 80), (data.LeftHanded, data.VoiceVolume, data.SoundVolume));
        Assert.Equal(1f, CameraController.Instance.transform.localScale.x);

        ui.MainMenu.ShowPersonalSettings();
        settings.SetHandedness(true);
        settings.VoiceSlider.value = 30;
        // ApplySettings saves and closes; after the reload the handedness and voice volume are
        // back and the voice source gets 0.3 again.
        settings.ApplySettings();
        Assert.Equal("Main Menu", App.Screen);
        App.Start(freshFolder: false);
        data = UserData.Current.Data;
        Assert.Equal((true, 30), (data.LeftHanded, data.VoiceVolume));
        Assert.Equal(0.3f, AudioManager.Instance.GetComponent<AudioSource>().volume, 3);
    }

    [Fact]
    public void ClearDataDeletesTheSaveAndTheAppStartsOverAsANewUser()
    {
        var ui = _openMenu();
        ui.MainMenu.ShowPersonalSettings();
        // ClearData asks first, and No leaves the save file in place.
        ui.UserSettings.ClearData();
        App.Run(1f);
        ui.QuestionPopup.OnNo();
        Assert.True(File.Exists(App.SaveFile));

        ui.UserSettings.ClearData();
        App.Run(1f);
        // Yes deletes the save and requests a quit; the next start then treats the user as new.
        ui.QuestionPopup.OnYes();
        Assert.False(File.Exists(App.SaveFile));
        Assert.True(PlayerLoop.QuitRequested);

        App.Start(freshFolder: false);
        Assert.Equal(AppState.NewUser, AppController.Instance.State);
        Assert.Equal("Intro Screen", App.Screen);
    }

    [Fact]
    public void RestorePurchasesShowsLoadingThenItsPopupOffApple()
    {
        var ui = _openMenu();
        ui.MainMenu.ShowPersonalSettings();
        // On this platform the restore fails at once. The loading screen stays up under a popup
        // with no No button, and the single answer clears both, leaving Personal Settings showing.
        ui.UserSettings.RestorePurchases();
        App.Run(1f);
        Assert.True(ui.LoadScreen.gameObject.activeSelf);
        Assert.StartsWith("RestorePurchases FAIL. Not supported on this platform.", ui.QuestionPopup.Question.text);
        Assert.False(ui.QuestionPopup.NoBtn.gameObject.activeSelf);
        ui.QuestionPopup.OnYes();
        Assert.False(ui.LoadScreen.gameObject.activeSelf);
        Assert.False(ui.QuestionPopup.gameObject.activeSelf);
        Assert.Equal("Personal Settings", App.Screen);
    }

    [Fact]
    public void TipsScreenListsTheSecondStylesTipsAndKeepsOneOpen()
    {
        var ui = _openMenu();
        ui.MainMenu.ShowTipsAndTricks();
        var items = ui.TipsAndTricks.Container.GetComponentsInChildren<StackItem>();
        Assert.Equal(new[] { "LESS IS MORE", "BLEND THE EDGES", "THINK OF A 3", "OVAL FACES", "FOLLOW THE HOLLOW", "BLEND UP", "SHORT STROKES",
            "LIGHT TO DARK", "TAP OFF", "LIGHT TO DARK", "TAP OFF", "HOLD AND PULSE", "WAIT FOR THE GLUE", "WIGGLE", "SMILE", "SMILE", "BLOT" }, _titles(ui.TipsAndTricks.Container));
        // Opening the second item closes the first, so only one item's content shows at a time.
        items[0].ToggleItem();
        items[1].ToggleItem();
        Assert.False(items[0].Content.activeSelf);
        Assert.True(items[1].Content.activeSelf);

        // The tutorial's tips panel pages through a step's tips.
        var tips = DataManager.Instance.TutorialTips.GetTip("ID_Tip_Foundation").Tips;
        var panel = ui.Tutorials.TipsTricksPanel;
        // The panel starts on the first tip with only Next shown; on the second tip Next hides and
        // Previous shows.
        panel.SetTips(tips);
        Assert.Equal((tips[0].Body, true, false), (panel.TipText.text, panel.NextBtn.gameObject.activeSelf, panel.PreviousBtn.gameObject.activeSelf));
        panel.OnNext();
        Assert.Equal((tips[1].Body, false, true), (panel.TipText.text, panel.NextBtn.gameObject.activeSelf, panel.PreviousBtn.gameObject.activeSelf));
        panel.OnPrevious();
        Assert.Equal(tips[0].Body, panel.TipText.text);
        panel.OnClose();
        Assert.False(panel.gameObject.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void GlossaryListsItsRowsInOrder()
    {
        var ui = _openMenu();
        ui.MainMenu.ShowGlossary();
        // Opening, going back and reopening still gives exactly these four rows in this order.
        ui.ShowPrevious();
        ui.MainMenu.ShowGlossary();
        App.Run(1f);
        Assert.Equal(new[] { "Blend", "Contour", "Highlight", "Primer" }, _titles(ui.Glossary.GlossaryStack));
        Assert.Equal("To soften the edges of a product so that no line shows.", ui.Glossary.GlossaryStack.GetComponentInChildren<StackItem>().Description.text);
    }

    [Fact]
    public void HowToUsePlaysEachPageThenTheOverviewLeadsBackToTheMenu()
    {
        var ui = _openMenu();
        var howTo = ui.HowToUse;
        ui.MainMenu.ShowHowtoUse();
        var voice = AudioManager.Instance.GetComponent<AudioSource>();
        // Each page plays its own voice clip, found by ID_Audio_HowToUse_ plus the page name;
        // NextImage past the fifth page stops the voice and opens the app overview.
        foreach (var id in new[] { "AR", "Mannequin", "RequiredItems", "Tutorials", "Contouring" })
        {
            App.Run(0.5f);
            Assert.Same(AudioData.Current.GetAudio("ID_Audio_HowToUse_" + id).Audio[0], voice.clip);
            Assert.True(voice.isPlaying);
            howTo.NextImage();
        }
        Assert.False(voice.isPlaying);

        var overview = ui.AppOverview;
        Assert.Equal("UIAppOverview", App.Screen);
        // The overview pages through its textures one at a time; Next past the fourth,
        // OcterOverview, returns to the main menu.
        Assert.Same(overview.AROverview, overview.DisplayArea.texture);
        overview.NextOverview();
        Assert.Same(overview.MannequinOverview, overview.DisplayArea.texture);
        overview.PreviousOverview();
        Assert.Same(overview.AROverview, overview.DisplayArea.texture);
        for (int i = 0; i < 3; i++) overview.NextOverview();
        Assert.Same(overview.OcterOverview, overview.DisplayArea.texture);
        overview.NextOverview();
        Assert.Equal("Main Menu", App.Screen);
        ui.MainMenu.Back();
        Assert.Equal("Welcome Back", App.Screen);

        // Back from the first page leaves the guide.
        ui.MainMenu.ShowMenu();
        ui.MainMenu.ShowHowtoUse();
        howTo.PreviousImage();
        Assert.Equal("Main Menu", App.Screen);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void AboutOpensItsLinks()
    {
        var ui = _openMenu();
        ui.MainMenu.ShowAbout();
        // Opened links show up as log lines, so the asserts search Debug.Lines: the plain site, a
        // mail link whose '@' is percent-encoded with an empty subject and body, and the terms
        // page.
        ui.About.OnMoreInformation();
        ui.About.OnContact();
        ui.About.OnPrivacy();
        Assert.Contains(Debug.Lines, l => l.Contains("http://www.lookguide.example") && !l.Contains("?open"));
        Assert.Contains(Debug.Lines, l => l.Contains("mailto:contact%40lookguide.example?subject=&body="));
        Assert.Contains(Debug.Lines, l => l.Contains("http://www.lookguide.example?open=terms-and-conditions"));
    }

    [Fact]
    public void PopupRunsTheAnswerTappedHidesEmptyAnswersAndTakesItsPlace()
    {
        var ui = _openMenu();
        var popup = ui.QuestionPopup;
        string answered = null;
        // The params carry a callback for each answer, the position, the background switch and an
        // alpha; with Alpha set to 2 the question background reads back alpha 1.
        var q = new QuestionPopupParams("Sure?", new QuestionPopupData("Yes", () => answered = "yes"), new QuestionPopupData("No", () => answered = "no"));
        q.PopupPos = QuestionPopup.PopupPosition.Bottom;
        q.ShowBackground = false;
        q.Alpha = 2f;
        // The one-second delay keeps the popup hidden at 0.5 s; by 1.5 s it shows and has played
        // the given clip.
        ui.ShowYesNoQuestionPopup(q, new[] { AudioClip.Create("Question", 1f) }, 1f);
        App.Run(0.5f);
        Assert.False(popup.gameObject.activeSelf);
        App.Run(1f);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Contains("AudioSource.Play: Question", Debug.Lines);
        // The Bottom position puts the question at y -760.
        Assert.Equal(-760f, popup.QuestionRect.anchoredPosition.y);
        Assert.False(popup.Background.gameObject.activeSelf);
        Assert.Equal(1f, popup.QuestionBackground.color.a);
        // No runs its callback and hides the popup.
        popup.OnNo();
        Assert.Equal("no", answered);
        Assert.False(popup.gameObject.activeSelf);

        // An empty QuestionPopupData hides its button; the default position is y 0 and the
        // background shows.
        ui.ShowYesNoQuestionPopup(new QuestionPopupParams("Done", new QuestionPopupData("Okay", () => answered = "yes"), new QuestionPopupData()));
        App.Run(0.1f);
        Assert.Equal((0f, true, false, true), (popup.QuestionRect.anchoredPosition.y, popup.YesBtn.gameObject.activeSelf, popup.NoBtn.gameObject.activeSelf, popup.Background.gameObject.activeSelf));
        popup.OnYes();
        Assert.Equal("yes", answered);

        // Hiding before the delay runs out keeps the popup from ever appearing.
        ui.ShowYesNoQuestionPopup(q, null, 1f);
        ui.HideYesNoQuestionPopup();
        App.Run(2f);
        Assert.False(popup.gameObject.activeSelf);
    }
}
