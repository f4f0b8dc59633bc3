/*
 * Drives the mannequin builder through the UI singletons and checks both what the builder shows
 * and what it writes to the save. Each test reaches the builder, either from the main menu as a
 * returning user or through a new user's first look. It then presses the feature and group buttons
 * and reads StageText, blend-shape weights and slider limits after each press. Choices are checked
 * again after App.Start(freshFolder: false), which re-reads the save from the same folder, so the
 * asserts see what was persisted and reapplied to the mannequin.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MannequinTests
{
    /// <summary>
    /// The builder is looked up on every use, so it follows whichever UIManager.Instance is current
    /// after a restart.
    /// </summary>
    static UIMannequinCreation Creator { get { return UIManager.Instance.MannequinCreator; } }

    /// <summary>
    /// Finds the named blend shape's index in the body's shared mesh and returns its current
    /// weight; a chosen face shape reads 100 and the others 0.
    /// </summary>
    static float Weight(string morph)
    {
        var body = MannequinController.Instance.MeshR;
        return body.GetBlendShapeWeight(body.sharedMesh.GetBlendShapeIndex(morph));
    }

    /// <summary>A new user's first run: the look run from Browse Looks hands its tracker to the builder.</summary>
    static void OpenAsNewUser()
    {
        // The builder screen must be showing before any feature buttons are pressed; the loop then
        // runs half a second before the test begins.
        App.RunLook(newUser: true);
        Assert.Equal("Mannequin Builder", App.Screen);
        App.Run(0.5f);
    }

    [Fact]
    public void ChangedMannequinIsSavedAndAppliedAtTheNextStart()
    {
        App.StartReturningUser();
        UIManager.Instance.ShowMainMenu(false, false);
        UIManager.Instance.MainMenu.ShowEditMannequin();
        App.Run(1f);
        Assert.Equal("Mannequin Builder", App.Screen);
        // The log line shows the builder played the FeatureAudio clip when it opened.
        Assert.Contains("AudioSource.Play: FeatureAudio", Debug.Lines);

        // Feature presses move within a group and group presses move to the next group: two nexts
        // from OVAL reach SQUARE, and only that face morph is weighted (Oval 0, Square 100).
        Assert.Equal("OVAL", Creator.StageText.text);
        Creator.OnNextFeature();
        Creator.OnNextFeature();
        Assert.Equal("SQUARE", Creator.StageText.text);
        Assert.Equal(new[] { 0f, 100f }, new[] { Weight("Face_Oval"), Weight("Face_Square") });
        Creator.OnNextFeatureGroup();
        // One step back in the skin group selects OLIVE.
        Creator.OnPreviousFeature();
        Assert.Equal("OLIVE", Creator.StageText.text);
        Creator.OnNextFeatureGroup();
        Creator.OnNextFeature();
        Creator.OnNextFeatureGroup();
        Creator.OnPreviousFeature();
        Assert.Equal("ROUNDED", Creator.StageText.text);
        // Two group presses pass the brow colour to eye shape, which is advanced once; one more
        // group press reaches eye colour, which is advanced to GREEN.
        Creator.OnNextFeatureGroup();
        Creator.OnNextFeatureGroup();
        Creator.OnNextFeature();
        Creator.OnNextFeatureGroup();
        Creator.OnNextFeature();
        Assert.Equal("GREEN", Creator.StageText.text);
        // Three group presses pass nose and mouth to the age slider; the label follows the slider,
        // so 50 reads MATURE.
        Creator.OnNextFeatureGroup();
        Creator.OnNextFeatureGroup();
        Creator.OnNextFeatureGroup();
        Creator.Helper.MannequinSlider.value = 50f;
        Assert.Equal("MATURE", Creator.StageText.text);
        Creator.OnNextFeatureGroup();
        // The weight slider writes its value straight onto the State - Fat blend shape, so 80
        // reads back as a weight of 80.
        Creator.Helper.MannequinSlider.value = 80f;
        Assert.Equal(80f, Weight("State - Fat"));
        // A group press past the weight group asks for confirmation; Yes saves and returns to the
        // main menu.
        Creator.OnNextFeatureGroup();
        App.Run(1f);
        Assert.Equal("Are you happy with your mannequin?", UIManager.Instance.QuestionPopup.Question.text);
        UIManager.Instance.QuestionPopup.OnYes();
        App.Run(1f);
        Assert.Equal("Main Menu", App.Screen);
        Assert.Empty(PlayerLoop.Exceptions);

        // Restarting against the same folder re-reads the save; the age of 50 comes back applied
        // to the makeup effects as 0.5.
        App.Start(freshFolder: false);
        var saved = UserData.Current.Data.GetActiveMannequin();
        Assert.Equal(new[] { "ID_Face_Square", "ID_Skin_Olive", "ID_Hair_DarkBrown", "ID_Brow_Rounded", "ID_Eye_Green" },
            new[] { saved.FaceShape.FeatureID, saved.SkinColour.ColourID, saved.HairColour.ColourID, saved.BrowShape.FeatureID, saved.EyeColour.ColourID });
        Assert.Equal(new[] { 50, 80 }, new[] { saved.AgeMorphValue, saved.WeightMorphValue });
        Assert.Equal(new[] { "Face_Square", "Eye_Round", "Nose_Thin", "Mouth_Full", "State - Fat" }, MannequinController.Instance.GetActiveMorphs());
        Assert.Equal(80f, Weight("State - Fat"));
        var makeup = MannequinController.Instance.MakeupEffects;
        Assert.Equal(SkinTone.Olive, makeup._SkinTone);
        Assert.Equal(0.5f, makeup._Age);
        Assert.Equal(saved.HairColour.Colour, makeup._HairColor._HairTone);
        // Skip(1) drops the EyeBrows root transform itself, so exactly one child brow model, the
        // rounded one, is expected.
        Assert.Equal(new[] { "Eyebrow_Rounded" }, MannequinController.Instance.EyeBrows.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name));
        Assert.Same(saved.EyeColour.ColourTexture, makeup._EyeColour._EyeMat.GetTexture("_MainTex"));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void NewUserSkipsSkinColourAndGoesOnToTheStageOverview()
    {
        // Ten group presses record each group's current option. A new user's sequence has no skin
        // colour entry, and the tenth press, past the weight group, brings up the closing
        // question.
        OpenAsNewUser();
        var shown = new string[10];
        for (int i = 0; i < shown.Length; i++)
        {
            shown[i] = Creator.StageText.text;
            Creator.OnNextFeatureGroup();
        }
        Assert.Equal(new[] { "OVAL", "BLACK", "ARCHED", "BLACK", "ALMOND", "BLUE", "THIN", "FULL", "YOUNG", "SLIM" }, shown);
        // A new user is offered the tutorial rather than the main menu.
        Assert.Equal("Continue to Tutorial", UIManager.Instance.QuestionPopup.YesText.text);

        UIManager.Instance.QuestionPopup.OnYes();
        Assert.Equal("Makeup Stage Overview", App.Screen);
        // After the reload the new-user flag is false, so answering Yes saved that change.
        App.Start(freshFolder: false);
        Assert.False(UserData.Current.Data.IsNewUser);
    }

    [Fact]
    public void OptionsWrapBrowsFollowTheHairAndSlidersKeepTheirRanges()
    {
        OpenAsNewUser();
        var blobs = Creator.Helper.Blobs;
        // Previous from the first face shape wraps round to LONG, and Next wraps back to OVAL.
        Creator.OnPreviousFeature();
        Assert.Equal("LONG", Creator.StageText.text);
        Creator.OnNextFeature();
        Assert.Equal("OVAL", Creator.StageText.text);
        // Ignoring the template, the blob images show six face options, and only the first has the
        // active colour.
        var lit = blobs.GetComponentsInChildren<Image>().Where(b => b != blobs.BlobTemplate).Select(b => b.color == blobs.ActiveColour).ToArray();
        Assert.Equal(new[] { true, false, false, false, false, false }, lit);

        // Previous in the hair group selects the sixth hair colour (index 5), and the eyebrow
        // material takes the same colour.
        Creator.OnNextFeatureGroup();
        Creator.OnPreviousFeature();
        var grey = DataManager.Instance.Features.HairColour.Colours[5].Colour;
        Assert.Equal(grey, MannequinController.Instance.MakeupEffects._Eyebrows._EyebrowMat.GetColor("_Color"));

        // Seven group presses from hair pass brow shape, brow colour, eye shape, eye colour, nose
        // and mouth to reach the age slider, whose maximum is 70.
        for (int i = 0; i < 7; i++) Creator.OnNextFeatureGroup();
        var slider = Creator.Helper.MannequinSlider;
        Assert.Equal(70f, slider.maxValue);
        // Unity's slider clamps 100 to the 70 maximum, which labels as SENIOR; a direct update
        // with 33.9 labels as YOUNG.
        slider.value = 100f;
        Assert.Equal("SENIOR", Creator.StageText.text);
        Creator.OnSliderUpdate(33.9f);
        Assert.Equal("YOUNG", Creator.StageText.text);
        Creator.OnNextFeatureGroup();
        // The weight slider that follows has a maximum of 100.
        Assert.Equal(100f, slider.maxValue);
        Creator.OnNextFeatureGroup();
        // The saved age is 33, so the 33.9 fraction is dropped; the weight stays 0 because its
        // slider was never moved.
        Assert.Equal(new[] { 33, 0 }, new[] { UserData.Current.Data.GetActiveMannequin().AgeMorphValue, UserData.Current.Data.GetActiveMannequin().WeightMorphValue });
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
