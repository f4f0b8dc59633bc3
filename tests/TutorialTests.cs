/*
 * Drives the makeup tutorial the way a player would: the stage overview and its branch questions,
 * required products, the tutorial steps with their animations and screen divider, completion and
 * the look book. Flow tests use App helpers to run a look, resume one at a given stage with given
 * completed stages, or view the current stage, then read App.Answers and App.Screen. Lower-level
 * tests build a LookBuilder and TutorialTracker directly on the mannequin's makeup effects, and
 * both change its per-stage reveal slots (_StageData). Stage and step flows, style loading from
 * the SQLite database and the sprite sheet animator are checked on their own. Saved progress is
 * checked after restarting against the same folder.
 */
using System;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tutorial flow: stage overview, required products, the steps, completion and the look book.</summary>
public class TutorialTests
{
    const string Natural = "ID_Style_Natural";

    [Fact]
    public void StageOverviewOffersViewSkipTheBranchesAndCompletion()
    {
        // A trial of an unpaid style shows the stage to view only; it is not saved.
        App.StartReturningUser();
        var ui = UIManager.Instance;
        var overview = ui.StageOverview;
        ui.ShowBrowseLooks(false, false, DataManager.Instance.Styles.GetStyle(Natural));
        ui.BrowseLooks.TrialLook();
        App.Run(0.5f);
        // A trial offers only VIEW STAGE, puts the app in the tutorial state and saves no look.
        Assert.Equal(new[] { "VIEW STAGE" }, App.Answers());
        Assert.Equal(AppState.InTutorials, AppController.Instance.State);
        Assert.Empty(UserData.Current.Data.Looks);

        // A new look is saved as it starts.
        App.RunLook();
        // A run look is saved as soon as it starts, and its first stage also offers a skip to the
        // bronzer.
        Assert.True(UserData.Current.Data.HasLook(DataManager.Instance.Styles.GetStyle(Natural).Looks[0].LookID));
        Assert.Equal(new[] { "VIEW STAGE", "SKIP TO BRONZER" }, App.Answers());

        // A look resumed at a branch asks its question with both options.
        App.ResumeLook("ID_Stage_Bronzer", "ID_Stage_Foundation");
        ui = UIManager.Instance;
        overview = ui.StageOverview;
        // PreviousText names the last completed stage, Foundation.
        Assert.Equal("Would you like to bronze or contour your face?", overview.QuestionText.text);
        Assert.Equal(new[] { "BRONZER", "CONTOUR" }, App.Answers());
        Assert.Equal("Foundation", overview.PreviousText.text);

        // Choosing the first option shows that stage, Bronzer, with a skip to the stage after the
        // branch.
        overview.Answers[0].OnSelect();
        Assert.Equal("Bronzer", overview.StageText.text);
        Assert.Equal(new[] { "VIEW STAGE", "SKIP TO EYEBROW FILLING" }, App.Answers());

        // Previous from the chosen option returns to Foundation, which has no Previous of its own.
        // The skip answer then completes Foundation and brings the branch question back.
        overview.OnPrevious();
        Assert.Equal("Foundation", overview.StageText.text);
        Assert.False(overview.PreviousBtn.gameObject.activeSelf);
        overview.Answers[1].OnSelect();
        Assert.Equal(new[] { "BRONZER", "CONTOUR" }, App.Answers());
        Assert.Equal(new[] { "ID_Stage_Foundation" }, UserData.Current.Data.Looks.Single().CompletedStages);

        // The lashes branch has three options; the last stage completes.
        App.ResumeLook("ID_Stage_EyeLashCurler");
        Assert.Equal(new[] { "CURL", "FALSE LASHES", "MASCARA" }, App.Answers());
        // While a branch question shows, the stage name is hidden.
        Assert.False(UIManager.Instance.StageOverview.StageText.gameObject.activeSelf);
        App.ResumeLook("ID_Stage_Lipstick");
        // The final stage offers COMPLETE TUTORIAL in place of a skip.
        Assert.Equal(new[] { "VIEW STAGE", "COMPLETE TUTORIAL" }, App.Answers());

        // After a trial's overview, a look resumed at a branch shows both its options.
        App.ResumeLook("ID_Stage_Bronzer", "ID_Stage_Foundation");
        UIManager.Instance.ShowBrowseLooks(false, false, DataManager.Instance.Styles.GetStyle(Natural));
        UIManager.Instance.BrowseLooks.TrialLook();
        App.Run(0.5f);
        Assert.Equal(new[] { "VIEW STAGE" }, App.Answers());
        // Resuming the saved look from the look book drops the trial's single answer and restores
        // the branch's two.
        App.ResumeSavedLook();
        Assert.Equal(new[] { "BRONZER", "CONTOUR" }, App.Answers());
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void RequiredProductsShowThePairsAndKeepTheWishList()
    {
        App.ResumeLook("ID_Stage_Eyeshadow");
        var ui = UIManager.Instance;
        // FirstSession makes the required products screen open with its wish-list instruction
        // popup.
        UserData.Current.Session.FirstSession = true;
        var look = UserData.Current.Data.Looks.Single().Look;
        // VIEW STAGE leads to required products once its load has run.
        ui.StageOverview.Answers[0].OnSelect();
        App.Run(1.5f);
        var products = ui.RequiredProducts;
        var panels = products.Handler.Panels;
        Assert.Equal("Required Products", App.Screen);
        Assert.True(ui.InstructionsPopup.Instructions[(int)InstructionsPopup.InstructionType.WishList].activeInHierarchy);
        ui.InstructionsPopup.Hide();

        Assert.Equal(new[] { "Eyeshadow Brush", "Eyeshadow Palette" }, panels.Select(p => p.Title.text));
        // Tools show a prerendered sprite, while the palette is rendered live into a
        // RenderTexture.
        Assert.Same(RenderManager.Instance.GetSprite("ID_Tool_EyeshadowBrush"), panels[0].RenderImage.texture);
        Assert.IsType<RenderTexture>(panels[1].RenderImage.texture);
        // The palette is rendered in the colours of the stage's two steps for the mannequin's skin tone.
        var palette = RenderManager.Instance.ObjectList.Single(o => o.ObjectId == "ID_Consumable_EyeshadowPalette");
        var tone = UserData.Current.Data.GetActiveMannequin().SkinColour.Tone;
        Assert.Equal(look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.EyeShadow_1), palette.MatsToColour[0].color);
        Assert.Equal(look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.EyeShadow_2), palette.MatsToColour[1].color);

        // Clicking a panel adds its product to the wish list and hides the add icon.
        panels[1].OnClick();
        Assert.False(panels[1].AddButton.AddIcon.activeSelf);
        // Next moves to the next set of panels: a single tool, Blending Brush, with the second
        // panel hidden.
        products.OnNext();
        Assert.Equal("Blending Brush", panels[0].Title.text);
        Assert.False(panels[1].gameObject.activeSelf);
        // Two Previous presses go back past the first pair to the stage overview.
        products.OnPrevious();
        products.OnPrevious();
        Assert.Equal("Makeup Stage Overview", App.Screen);

        // The overview saved the wish list with the look's progress.
        App.Start(freshFolder: false);
        // Only the palette is on the saved wish list.
        Assert.Equal(new[] { "ID_Consumable_EyeshadowPalette" }, UserData.Current.Data.Consumables.Select(c => c.ID));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TutorialStepsThroughTheStageAndSavesItsProgress()
    {
        // Resumed at eyeshadow with three earlier stages done; ViewStage leads to the first step.
        App.ResumeLook("ID_Stage_Eyeshadow", "ID_Stage_Foundation", "ID_Stage_Bronzer", "ID_Stage_EyebrowFilling");
        var ui = UIManager.Instance;
        var makeup = MannequinController.Instance.MakeupEffects;
        var style = DataManager.Instance.Styles.GetStyle(Natural);
        var steps = style.GetSteps("ID_Stage_Eyeshadow");
        App.ViewStage();
        var tutorials = ui.Tutorials;
        Assert.Equal("Eyeshadow", tutorials.UIHelper.TxtStage.text);
        Assert.Equal(steps[0].StepDescription, tutorials.StepTextPanel.TipText.text);
        // There is one blob per step, so the stage's two steps give two images.
        Assert.Equal(2, tutorials.Blobs.GetComponentsInChildren<Image>().Length);
        Assert.Same(steps[0].Audio.Audio[0], AudioManager.Instance.GetComponent<AudioSource>().clip);
        var body = MannequinController.Instance.MeshR;
        // This step closes the mannequin's eyes by setting the EyesClosed blend shape to full
        // weight.
        Assert.Equal(100f, body.GetBlendShapeWeight(body.sharedMesh.GetBlendShapeIndex("EyesClosed")));

        // The step's animation moves the applicator in the look's colour, and the stage's reveal plays on the mannequin.
        var reveal = makeup._LookData._StageData[5];
        Assert.Equal("ID_Reveal_Eyeshadow", reveal.StageID);
        App.Run(0.5f);
        // Slot 5 holds the eyeshadow reveal. After half a second its sprite sheet is on the base
        // material, scaled to a quarter of the sheet each way, with the offset already moved off
        // its starting value.
        Assert.Same(reveal._Step[0]._SpriteSheet, makeup._MannequinBaseMat.GetTexture("_Reveal"));
        Assert.Equal(new Vector2(0.25f, 0.25f), makeup._MannequinBaseMat.GetTextureScale("_Reveal"));
        Assert.NotEqual(new Vector2(0f, 0.75f), makeup._MannequinBaseMat.GetTextureOffset("_Reveal"));
        var applicator = MannequinController.Instance.Mannequin.GetComponentInChildren<ProductColouriser>();
        var colour = style.Looks[0].LookColours.GetColour(UserData.Current.Data.GetActiveMannequin().SkinColour.Tone, MakeupColourGroup.ColourProperty.EyeShadow_1);
        // The applicator shows the colour opaque, so alpha is forced to 1 before the comparison.
        colour.a = 1f;
        Assert.Equal(colour, applicator.MatsToColour[0].color);
        Assert.False(tutorials.UIHelper.BtnPlay.gameObject.activeSelf);
        // Play is hidden while the step animates and shows again once it ends, within five
        // seconds.
        App.Run(5f);
        Assert.True(tutorials.UIHelper.BtnPlay.gameObject.activeSelf);

        tutorials.ShowTipsTricks();
        // The tips come from the step's variant for an empty feature list.
        Assert.Equal(steps[0].MatchingFeatures(new FeatureDataItem[0]).StepTips.Tips[0].Body, tutorials.TipsTricksPanel.TipText.text);

        // The divider splits the screen between the mannequin and the mirror, and back.
        var divider = tutorials.UIHelper.Divider;
        // Split view starts face tracking and hides the step text, and after a second the bar sits
        // in the middle with both arrows. A second toggle returns to the full mannequin, stops
        // tracking and moves the bar to the top.
        divider.Toggle();
        Assert.Equal(CameraController.CameraState.Split, CameraController.Instance.State);
        Assert.True(FaceTracker.Instance.isTracking);
        Assert.False(tutorials.StepTextPanel.gameObject.activeSelf);
        App.Run(1f);
        Assert.Equal(ScreenDivider.EBarPosition.Middle, divider.CurrentBarPosition);
        Assert.True(divider.ControlPoint.UpIcon.activeSelf && divider.ControlPoint.DownIcon.activeSelf);
        divider.Toggle();
        App.Run(1f);
        Assert.Equal(CameraController.CameraState.MannequinFull, CameraController.Instance.State);
        Assert.False(FaceTracker.Instance.isTracking);
        Assert.Equal(ScreenDivider.EBarPosition.Top, divider.CurrentBarPosition);
        // A drag within the tolerance snaps the bar back to its stop.
        divider.Reposition(new Vector2(0, -5));
        // A 5-unit drag downward is within tolerance, so the bar snaps back to the top stop's
        // offset.
        Assert.Equal(divider.BarPositionOffset, divider.DividerRect.anchoredPosition.y);

        // Steps move forward and back, and Previous from the first step returns to required
        // products.
        tutorials.NextStep();
        Assert.Equal(steps[1].StepDescription, tutorials.StepTextPanel.TipText.text);
        tutorials.PreviousStep();
        Assert.Equal(steps[0].StepDescription, tutorials.StepTextPanel.TipText.text);
        tutorials.PreviousStep();
        Assert.Equal("Required Products", App.Screen);

        // Through both steps the stage is complete: the next stage's overview, and the look's progress saved.
        App.Run(1.5f);
        // Two OnNext presses pass the product panels into the steps, and two NextStep presses
        // finish the stage and reach the lashes question.
        ui.RequiredProducts.OnNext();
        ui.RequiredProducts.OnNext();
        tutorials.NextStep();
        tutorials.NextStep();
        Assert.Equal("Makeup Stage Overview", App.Screen);
        Assert.Equal("How would you like to finish your lashes?", ui.StageOverview.QuestionText.text);
        // After the reload the curler is the current stage, and eyeshadow has been added last to
        // the completed stages.
        App.Start(freshFolder: false);
        var look = UserData.Current.Data.Looks.Single();
        Assert.Equal("ID_Stage_EyeLashCurler", look.CurrentStage.StageID);
        Assert.Equal(new[] { "ID_Stage_Foundation", "ID_Stage_Bronzer", "ID_Stage_EyebrowFilling", "ID_Stage_Eyeshadow" }, look.CompletedStages);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ProductAnimationAndTrialEndingAfterTheBlusher()
    {
        App.ResumeLook("ID_Stage_EyeLashCurler");
        var ui = UIManager.Instance;
        ui.StageOverview.Answers[0].OnSelect();
        App.ViewStage();
        // The curler is shown by its own product animation and camera, coloured when it reaches its Colour state.
        var product = PlayerLoop.Roots().Select(r => r.GetComponent<ProductAnimation>()).Single(p => p != null);
        // While the curler's animation plays, the mannequin is hidden and the camera controller
        // uses the animation's own camera.
        Assert.False(MannequinController.Instance.Mannequin.activeSelf);
        Assert.Same(product.AnimationCam, CameraController.Instance.GetCamera());
        // Play returns once the animation has run for four seconds.
        App.Run(4f);
        Assert.True(ui.Tutorials.UIHelper.BtnPlay.gameObject.activeSelf);

        // A trial of the unpaid style ends after the blusher, back on Browse Looks.
        ui.ShowBrowseLooks(false, false, DataManager.Instance.Styles.GetStyle(Natural));
        ui.BrowseLooks.TrialLook();
        App.Run(0.5f);
        App.ViewStage();
        // Two NextStep presses finish the trial's stage, and the trial ends on Browse Looks.
        ui.Tutorials.NextStep();
        ui.Tutorials.NextStep();
        Assert.Equal("Browse Looks", App.Screen);
        // The trial has left the tutorial: the main menu's mannequin builder opens at once.
        ui.MainMenu.ShowMenu();
        ui.MainMenu.ShowEditMannequin();
        Assert.Equal("Mannequin Builder", App.Screen);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TutorialCompleteShowsTheLookThenGoesToTheLookBookOrTheWishList()
    {
        // At the last stage answer 1 is COMPLETE TUTORIAL; the completion screen loads the whole
        // look first.
        App.ResumeLook("ID_Stage_Lipstick", "ID_Stage_Foundation", "ID_Stage_Bronzer");
        var ui = UIManager.Instance;
        var makeup = MannequinController.Instance.MakeupEffects;
        ui.StageOverview.Answers[1].OnSelect();
        Assert.Equal("FRESH FACE", ui.TutorialComplete.Title.text);
        Assert.True(ui.LoadScreen.gameObject.activeSelf);
        App.Run(2f);
        // The whole look is built on the mannequin, up to its last stage.
        Assert.False(ui.LoadScreen.gameObject.activeSelf);
        // _StageNumber 10 points at the lipstick reveal slot, the last one built.
        Assert.Equal(10, makeup._StageNumber);
        Assert.Equal("ID_Reveal_Lipstick", makeup._LookData._StageData[10].StageID);
        Assert.Equal("What would you like to do next?", ui.QuestionPopup.Question.text);

        // Yes goes to the look book and resets the saved look to its first stage with nothing
        // completed.
        ui.QuestionPopup.OnYes();
        Assert.Equal("Look Book", App.Screen);
        var look = UserData.Current.Data.Looks.Single();
        Assert.Equal("ID_Stage_Foundation", look.CurrentStage.StageID);
        Assert.Empty(look.CompletedStages);

        // The last stage's tutorial completes the look too.
        App.ResumeLook("ID_Stage_Lipstick");
        ui = UIManager.Instance;
        App.ViewStage();
        // One NextStep on the lipstick stage opens completion; after its load, No goes to the wish
        // list.
        ui.Tutorials.NextStep();
        Assert.Equal("UITutorialComplete", App.Screen);
        App.Run(2f);
        ui.QuestionPopup.OnNo();
        Assert.Equal("Wish List", App.Screen);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void LookBookResumesASavedLook()
    {
        // Foundation is skipped (answer 1) and Bronzer is chosen at the branch; the restart must
        // bring both back.
        App.RunLook();
        UIManager.Instance.StageOverview.Answers[1].OnSelect();
        UIManager.Instance.StageOverview.Answers[0].OnSelect();
        App.Start(freshFolder: false);
        var ui = UIManager.Instance;

        // The saved look resumes at its stage, with the stages done before it.
        var row = App.ResumeSavedLook();
        // The row names the look and its style, and its fifth swatch has alpha 0.8.
        Assert.Equal("FRESH FACE - NATURAL", row.Description.text);
        Assert.Equal(0.8f, row.Colours[4].color.a);
        Assert.Equal("Bronzer", ui.StageOverview.StageText.text);
        Assert.Equal("Foundation", ui.StageOverview.PreviousText.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TrackerSelectsGoesBackCompletesAndSkipsTheStagesOnTheMannequin()
    {
        App.Start();
        // The builder and the tracker both work on these reveal slots, so the asserts read skip
        // flags by slot index.
        var slots = MannequinController.Instance.MakeupEffects._LookData._StageData;
        var style = DataManager.Instance.Styles.GetStyle(Natural);
        // BuildLook fills in the colours that the tracker is then given.
        var builder = new LookBuilder(MannequinController.Instance.MakeupEffects, UserData.Current.Data.GetActiveMannequin());
        builder.BuildLook(style, style.Looks[0]);
        var tracker = new TutorialTracker(style, style.Looks[0], "ID_Stage_Foundation", TutorialTracker.SessionType.New, builder.Colours);
        // The optional stages (bronzer, contouring, curler, false lashes) start skipped.
        Assert.Equal(new[] { 2, 3, 6, 7 }, Enumerable.Range(0, slots.Length).Where(i => slots[i]._SkipStage));
        // At the first stage there is no previous stage, and the next is the following branch's
        // first option, Bronzer.
        Assert.False(tracker.HasPrevious());
        Assert.Equal("ID_Stage_Bronzer", tracker.GetNextStage().StageID);

        // CompleteStage(true) moves on to the next node's first option and records Foundation as
        // completed.
        tracker.CompleteStage(true);
        Assert.Equal("ID_Stage_Bronzer", tracker.CurrentStage.StageID);
        Assert.Equal("Foundation", tracker.GetPreviousName());
        // SelectStage switches the branch to Contouring: slot 3 is unskipped, Bronzer's slot 2 is
        // skipped again, and contouring's two steps load.
        tracker.SelectStage("ID_Stage_Contouring");
        Assert.False(slots[3]._SkipStage);
        Assert.True(slots[2]._SkipStage);
        Assert.Equal(new[] { "ID_Step_Contouring_1", "ID_Step_Contouring_2" }, tracker.Steps.Select(s => s.StepID));
        // Completing contouring moves on to eyebrow filling; BackStage returns to contouring and
        // takes it off the completed list.
        tracker.CompleteStage(true);
        Assert.Equal("ID_Stage_EyebrowFilling", tracker.CurrentStage.StageID);
        Assert.Equal(new[] { "ID_Stage_Foundation", "ID_Stage_Contouring" }, tracker.GetCompletedStages());
        tracker.BackStage();
        Assert.Equal("ID_Stage_Contouring", tracker.CurrentStage.StageID);
        Assert.Equal(new[] { "ID_Stage_Foundation" }, tracker.GetCompletedStages());

        // The stage's first reveal slot, and the blusher mask's colour at 0.8.
        Assert.Equal(5, tracker.GetRevealIndex("ID_Stage_Eyeshadow"));
        Assert.Equal(0.8f, tracker.GetColour("ID_Step_Blusher_2").a);

        // A resumed look shows its completed optional stages; the last stage has no next.
        tracker = new TutorialTracker(style, style.Looks[0], "ID_Stage_Lipstick", new[] { "ID_Stage_Foundation", "ID_Stage_Bronzer" }, TutorialTracker.SessionType.Load, builder.Colours);
        // A load session with Bronzer completed unskips Bronzer's slot, and contouring's slot
        // stays skipped.
        Assert.False(slots[2]._SkipStage);
        Assert.True(slots[3]._SkipStage);
        Assert.False(tracker.HasNext());
    }

    [Fact]
    public void StageFlowGroupsOptionsByOrderAndStartsAtTheLowest()
    {
        App.Start();
        var flow = DataManager.Instance.Styles.GetStyle(Natural).StageFlowData;
        var nodes = flow.GetAsList();
        // The Natural flow has seven ordered nodes, and the nodes of order 2 and 5 hold options.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, nodes.Select(n => n.Order));
        Assert.Equal(new[] { false, true, false, false, true, false, false }, nodes.Select(n => n.HasOptions));
        Assert.Equal(new[] { "ID_Stage_EyeLashCurler", "ID_Stage_FalseLashes", "ID_Stage_Mascara" }, nodes[4].GetStageIDs());
        Assert.Equal("How would you like to finish your lashes?", nodes[4].Question);
        // Each option has its own GoTo; mascara leads to the blusher.
        Assert.Equal("ID_Stage_Blusher", nodes[4].GetStage("ID_Stage_Mascara").GoTo);
        // The first stage is the one in the node with the lowest order.
        Assert.Equal("ID_Stage_Foundation", flow.GetFirstStage().StageID);

        var built = new StageFlow();
        built.AddFlowNode(7, flow.GetStageByID("ID_Stage_Lipstick"), "", "Lips", "");
        built.AddFlowNode(6, flow.GetStageByID("ID_Stage_Blusher"), "", "Cheeks", "ID_Stage_Lipstick");
        // Nodes added out of order still start at the lowest order, 6, and an ID that was never
        // added gives null.
        Assert.Equal("ID_Stage_Blusher", built.GetFirstStage().StageID);
        Assert.Null(built.GetStageByID("ID_Stage_Foundation"));

        // Two step flows that share a step keep their own colour data.
        var step = DataManager.Instance.Styles.GetStyle(Natural).GetSteps("ID_Stage_Blusher")[0];
        // AddStep takes the step, a step number, a colour index and a colour name. The first flow
        // keeps index 1 and the Blusher property even though a second flow added the same step
        // with 2 and Lipstick.
        var first = new StepFlow("ID_Stage_Blusher");
        first.AddStep(step, 1, 1, "Blusher");
        new StepFlow("ID_Stage_Blusher").AddStep(step, 1, 2, "Lipstick");
        Assert.Equal(1, first.GetAtStepNumber(1).Step.ColourIndex);
        Assert.Equal(MakeupColourGroup.ColourProperty.Blusher, first.GetAtStepNumber(1).Step.ColourPropertyID);

        // A style with no looks yet loads with none.
        var copy = Path.Combine(App.Folder, "Tutorials.db");
        // The test works on a copy, so the app's own database file is left as it was.
        File.Copy(DataManager.Instance.DatabasePath, copy);
        using (var connection = new SqliteConnection("URI=file:" + copy))
        {
            connection.Open();
            var insert = connection.CreateCommand();
            // The insert copies the first style's flow IDs into a new row, with the ID and name
            // bound as parameters; the reload shows the new style with no looks and Natural still
            // with two.
            insert.CommandText = "INSERT INTO Styles SELECT @ID, @Name, '', StageFlowID, StepFlowID FROM Styles LIMIT 1";
            foreach (var value in new[] { new[] { "@ID", "ID_Style_New" }, new[] { "@Name", "New" } })
            {
                var parameter = insert.CreateParameter();
                parameter.ParameterName = value[0];
                parameter.Value = value[1];
                insert.Parameters.Add(parameter);
            }
            insert.ExecuteNonQuery();
            var styles = new StyleData();
            styles.LoadData(connection);
            Assert.Empty(styles.GetStyle("ID_Style_New").Looks);
            Assert.Equal(2, styles.GetStyle(Natural).Looks.Length);
        }
    }

    [Fact]
    public void RevealRestartedMidFadeRunsOneFadeAndOneRampAndLeavesAnUnusedRamp()
    {
        App.Start();
        // The animator tested here is the sprite sheet on the mannequin's reveal handler.
        var sheet = MannequinController.Instance.MakeupEffects._RevealHandler._SpriteSheetAnimator;
        // Builds an eight-cell, two-by-four step that fades each cell in after a 0.5 s delay, with
        // one fade ramp (max 10, speed 1) switched on or off.
        Func<bool, Step> step = use => new Step { _IndexLength = 8, _RowLength = 2, _ColumnLength = 4, _UseFade = true, _IndexDelay = 0.5f,
            _FadeRamp = new[] { new FadeRamp { _Use = use, _Mat = use ? new Material(Shader.Find("Ramp")) : null, _Max = 10f, _Speed = 1f } } };
        sheet.PlayAnimation(step(true));
        App.Run(1f);
        // Restarted while its first cell fades in: the cell shows for its 1.5 s, and the ramp rises at its own speed.
        sheet.PlayAnimation(step(true));
        // At speed 1 over 1.3 s a single ramp reaches about 1.3, inside 1.1 to 1.5, and the index
        // is still on cell 0; overlapping fades or ramps would leave other values.
        App.Run(1.3f);
        Assert.Equal(0, sheet._index);
        Assert.InRange(sheet._RampFade[0], 1.1f, 1.5f);
        // The next step's ramp is off: it stays where it starts, though the last step ran one.
        sheet.PlayAnimation(step(false));
        App.Run(0.5f);
        // With _Use false the ramp value stays at 0 after half a second.
        Assert.Equal(0f, sheet._RampFade[0]);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void LookBuilderLinksEachStagesRevealAndColoursItsSteps()
    {
        App.Start();
        var style = DataManager.Instance.Styles.GetStyle(Natural);
        var look = style.Looks[1];
        var mannequin = UserData.Current.Data.GetActiveMannequin();
        var makeup = MannequinController.Instance.MakeupEffects;
        var builder = new LookBuilder(makeup, mannequin);
        // BuildLook works out each step's colour for the mannequin's skin tone.
        builder.BuildLook(style, look);
        var colours = builder.Colours;
        var tone = mannequin.SkinColour.Tone;

        var shadow2 = look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.EyeShadow_2);
        Assert.Equal(shadow2, colours.GetColour("ID_Step_Eyeshadow_2"));
        // A step with no colour gets Color.clear, and eyebrow filling takes the mannequin's brow
        // colour rather than one of the look's colours.
        Assert.Equal(Color.clear, colours.GetColour("ID_Step_EyeLashCurler_1"));
        Assert.Equal(makeup._EyebrowColour.GetColourByID(mannequin.BrowColour.ColourID), colours.GetColour("ID_Step_EyebrowFilling_1"));

        // The reveal takes its slot on the mannequin, each step's colour in its channel, the look's shimmer.
        var reveal = colours.GetRevealsForStage("ID_Stage_Eyeshadow")[0];
        Assert.Same(reveal, makeup._LookData._StageData[5]);
        // The second eyeshadow colour goes into channel 2, and contouring's third and second
        // colours go into channels 5 and 4.
        Assert.Equal(shadow2, reveal._MaterialValue._ColorData.Channel_2);
        Assert.Equal(Iridescence._IridescenceType.Shimmer, reveal._Iridescence._EyeshadowType);
        var contour = colours.GetRevealsForStage("ID_Stage_Contouring")[0]._MaterialValue._ColorData;
        Assert.Equal(look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.Contouring_3), contour.Channel_5);
        Assert.Equal(look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.Contouring_2), contour.Channel_4);
        // The lipstick colour is also set on the material of the face tracker's lipstick mesh.
        Assert.Equal(look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.Lipstick), FaceTracker.Instance.Lipstick.GetComponent<MeshRenderer>().material.color);
    }
}
