using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tutorial flow: stage overview, required products, the steps, completion and the look book.</summary>
public class TutorialTests
{
    const string Natural = "ID_Style_Natural";

    static void _returningUser()
    {
        App.Start();
        UserData.Current.Data.IsNewUser = false;
        UserData.Current.SaveData();
        App.Start(freshFolder: false);
    }

    /// <summary>A tracker built as UIBrowseLooks.RunLook and UILookBook build theirs.</summary>
    static TutorialTracker _tracker(string stage, TutorialTracker.SessionType session, params string[] completed)
    {
        var style = DataManager.Instance.Styles.GetStyle(Natural);
        var builder = new LookBuilder(MannequinController.Instance.MakeupEffects, UserData.Current.Data.GetActiveMannequin());
        builder.BuildLook(style, style.Looks[0]);
        return new TutorialTracker(style, style.Looks[0], stage, completed, session, builder.Colours);
    }

    static TutorialTracker _overview(string stage, TutorialTracker.SessionType session, params string[] completed)
    {
        var tracker = _tracker(stage, session, completed);
        UIManager.Instance.ShowStageOverview(false, false, tracker);
        App.Run(0.5f);
        return tracker;
    }

    static string[] _answers()
    {
        return UIManager.Instance.StageOverview.Answers.Where(a => a.gameObject.activeSelf).Select(a => a.AnswerText.text).ToArray();
    }

    /// <summary>View the overview's stage, then on through the required products once the mannequin is built.</summary>
    static void _toTutorial()
    {
        UIManager.Instance.StageOverview.Answers[0].OnSelect();
        App.Run(1.5f);
        for (int i = 0; i < 3 && App.Screen == "Required Products"; i++) UIManager.Instance.RequiredProducts.OnNext();
        Assert.Equal("Makeup Tutorial", App.Screen);
    }

    [Fact]
    public void StageOverviewOffersViewSkipTheBranchesAndCompletion()
    {
        _returningUser();
        var ui = UIManager.Instance;
        var overview = ui.StageOverview;

        // A trial shows the stage to view only; it is not saved.
        _overview("ID_Stage_Blusher", TutorialTracker.SessionType.Trial);
        Assert.Equal(new[] { "VIEW STAGE" }, _answers());
        Assert.Equal(AppState.InTutorials, AppController.Instance.State);
        Assert.Empty(UserData.Current.Data.Looks);

        // A look resumed at a branch asks its question with both options.
        var tracker = _overview("ID_Stage_Bronzer", TutorialTracker.SessionType.Load, "ID_Stage_Foundation");
        Assert.Equal("Would you like to bronze or contour your face?", overview.QuestionText.text);
        Assert.Equal(new[] { "BRONZER", "CONTOUR" }, _answers());
        Assert.Equal("Foundation", overview.PreviousText.text);

        overview.Answers[0].OnSelect();
        Assert.Equal("Bronzer", overview.StageText.text);
        Assert.Equal(new[] { "VIEW STAGE", "SKIP TO EYEBROW FILLING" }, _answers());

        overview.OnPrevious();
        Assert.Equal("Foundation", overview.StageText.text);
        Assert.False(overview.PreviousBtn.gameObject.activeSelf);
        overview.Answers[1].OnSelect();
        Assert.Equal(new[] { "BRONZER", "CONTOUR" }, _answers());
        Assert.Equal(new[] { "ID_Stage_Foundation" }, tracker.GetCompletedStages());

        // A new look is saved as it starts; the lashes branch has three options; the last stage completes.
        _overview("ID_Stage_EyeLashCurler", TutorialTracker.SessionType.New);
        Assert.Equal(new[] { "CURL", "FALSE LASHES", "MASCARA" }, _answers());
        Assert.False(overview.StageText.gameObject.activeSelf);
        Assert.True(UserData.Current.Data.HasLook(tracker.Look.LookID));
        _overview("ID_Stage_Lipstick", TutorialTracker.SessionType.New);
        Assert.Equal(new[] { "VIEW STAGE", "COMPLETE TUTORIAL" }, _answers());

        // In a tutorial the main menu's mannequin button asks before leaving it.
        ui.ShowMainMenu(false, true);
        ui.MainMenu.ShowEditMannequin();
        App.Run(0.5f);
        Assert.True(ui.QuestionPopup.gameObject.activeSelf);
        Assert.StartsWith("This action will stop your currently active tutorial", ui.QuestionPopup.Question.text);
        Assert.Equal("Main Menu", App.Screen);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void RequiredProductsShowThePairsAndKeepTheWishList()
    {
        _returningUser();
        var ui = UIManager.Instance;
        UserData.Current.Session.FirstSession = true;
        var tracker = _overview("ID_Stage_Eyeshadow", TutorialTracker.SessionType.New);
        ui.StageOverview.Answers[0].OnSelect();
        App.Run(1.5f);
        var products = ui.RequiredProducts;
        var panels = products.Handler.Panels;
        Assert.Equal("Required Products", App.Screen);
        Assert.True(ui.InstructionsPopup.Instructions[(int)InstructionsPopup.InstructionType.WishList].activeInHierarchy);
        ui.InstructionsPopup.Hide();

        Assert.Equal(new[] { "Eyeshadow Brush", "Eyeshadow Palette" }, panels.Select(p => p.Title.text));
        Assert.Same(RenderManager.Instance.GetSprite("ID_Tool_EyeshadowBrush"), panels[0].RenderImage.texture);
        Assert.IsType<RenderTexture>(panels[1].RenderImage.texture);
        // The palette is rendered in the colours of the stage's two steps for the mannequin's skin tone.
        var palette = RenderManager.Instance.ObjectList.Single(o => o.ObjectId == "ID_Consumable_EyeshadowPalette");
        var tone = UserData.Current.Data.GetActiveMannequin().SkinColour.Tone;
        Assert.Equal(tracker.Look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.EyeShadow_1), palette.MatsToColour[0].color);
        Assert.Equal(tracker.Look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.EyeShadow_2), palette.MatsToColour[1].color);

        panels[1].OnClick();
        Assert.False(panels[1].AddButton.AddIcon.activeSelf);
        products.OnNext();
        Assert.Equal("Blending Brush", panels[0].Title.text);
        Assert.False(panels[1].gameObject.activeSelf);
        products.OnPrevious();
        products.OnPrevious();
        Assert.Equal("Makeup Stage Overview", App.Screen);

        // The overview saved the wish list with the look's progress.
        App.Start(freshFolder: false);
        Assert.Equal(new[] { "ID_Consumable_EyeshadowPalette" }, UserData.Current.Data.Consumables.Select(c => c.ID));
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
