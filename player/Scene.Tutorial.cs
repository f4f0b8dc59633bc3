// The player's part of the Unity scene for the tutorials: what the scene file holds for the stage overview,
// required products, tutorial, completion and look book screens beyond blank references.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void _setUpTutorial()
    {
        var ui = Get<UIManager>();
        // The overview's three answer buttons and the required products' two panels.
        ui.StageOverview.Answers = _parts<OverviewAnswer>(ui.StageOverview.gameObject, "Answer", 3);
        ui.RequiredProducts.Handler.Panels = _parts<RequiredProductPanel>(ui.RequiredProducts.Handler.gameObject, "Panel", 2);

        // The tutorial's middle bar is the screen divider, sized on a 1080x1920 canvas; the step text fades in.
        var tutorials = ui.Tutorials;
        var divider = tutorials.UIHelper.Divider;
        tutorials.MiddleBar = divider.gameObject.AddComponent<RectTransform>();
        tutorials.UIHelper.MiddleBar = tutorials.MiddleBar;
        divider.ControlPoint.Divider = divider;
        divider.CanvasRect.sizeDelta = new Vector2(1080f, 1920f);
        divider.EdgeOffset = 160f;
        divider.InsetWindowOffset = 240f;
        divider.DeltaTolerance = 20f;
        divider.SlideTime = 0.3f;
        tutorials.StepTextPanel.gameObject.AddComponent<CanvasGroup>();
        tutorials.StepTextPanel.gameObject.AddComponent<RectTransform>();
        tutorials.UIHelper.gameObject.AddComponent<RectTransform>().sizeDelta = divider.CanvasRect.sizeDelta;
        ui.TutorialComplete.gameObject.AddComponent<RectTransform>().sizeDelta = divider.CanvasRect.sizeDelta;

        // A look book row shows the look's six colours (four eye shadows, blusher, lipstick); its template sits inactive.
        var row = ui.LookBook.Scroller.LookBookPrefab;
        row.Colours = _parts<Image>(row.gameObject, "Colour", 6);
        row.gameObject.SetActive(false);

        // Each stage of the look draws into render textures of its own (named by its slot), shared by the
        // stage reveals that take that slot.
        var makeup = Get<MannequinController>().MakeupEffects;
        foreach (var stage in makeup._LookData._StageData) _nameStageTextures(stage);
        foreach (var group in _revealGroups())
            foreach (var stage in group.StageReveal) _nameStageTextures(stage);

        // The applicator the mannequin animations move, coloured as the step's product; the product
        // animation (Default, Colour, End) with its own camera for the steps that show the product alone.
        var data = Get<DataManager>();
        var applicator = new GameObject("Applicator");
        applicator.transform.SetParent(data.transform, false);
        applicator.AddComponent<ProductColouriser>().MatsToColour = new[] { new Material(Shader.Find("Standard")) };
        var product = new GameObject("ProductAnimation");
        product.transform.SetParent(data.transform, false);
        var productAnimator = product.AddComponent<Animator>();
        productAnimator.AddState("Default", 1f, "Colour");
        productAnimator.AddState("Colour", 1.5f, "End");
        productAnimator.AddState("End", 0f, null);
        var productAnimation = product.AddComponent<ProductAnimation>();
        productAnimation.MatsToColour = new[] { new Material(Shader.Find("Standard")) };
        productAnimation.StaticMatsToColour = new[] { new Material(Shader.Find("Standard")) };
        productAnimation.AnimationCam = new GameObject("ProductCamera").AddComponent<Camera>();
        productAnimation.AnimationCam.transform.SetParent(product.transform, false);
        foreach (var field in data.Animations.Animations.GetType().GetFields())
            if (field.GetValue(data.Animations.Animations) is TutorialAnimationAsset[] animations)
                foreach (var animation in animations)
                {
                    animation.ObjectToAnimate = applicator;
                    animation.ProductAnim = animation.IsNonMannequinAnimation ? product : null;
                }

        // The make-up reveal plays its sprite sheet over the mannequin's reveal texture.
        makeup._RevealHandler._SpriteSheetAnimator._Mat = makeup._MannequinBaseMat;
        makeup._RevealHandler._SpriteSheetAnimator._AffectedTex = "_Reveal";

        // Product pictures: the tools are pictures, the consumables are rendered in the look's colours.
        var renders = Get<RenderManager>();
        foreach (var id in new[] { "ID_Tool_FoundationBrush", "ID_Tool_BronzerBrush", "ID_Tool_ContourBrush", "ID_Tool_BrowBrush",
            "ID_Tool_EyeshadowBrush", "ID_Tool_BlendingBrush", "ID_Tool_LashCurler", "ID_Tool_LashApplicator", "ID_Tool_BlusherBrush", "ID_Tool_LipBrush" })
            renders.SpriteList.Add(new SpriteObject { ObjectId = id, Sprite = new Texture2D(2, 2) { name = id } });
        foreach (var id in new[] { "ID_Consumable_Foundation", "ID_Consumable_LooseBronzerPowder", "ID_Consumable_ContourPalette",
            "ID_Consumable_BrowPowder", "ID_Consumable_EyeshadowPalette", "ID_Consumable_FalseLashes", "ID_Consumable_Mascara",
            "ID_Consumable_Blusher", "ID_Consumable_Lipstick" })
        {
            var render = _parts<RenderObject>(renders.gameObject, id, 1)[0];
            render.ObjectId = id;
            render.MatsToColour = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
            render.Object.SetActive(false);
            renders.ObjectList.Add(render);
        }

        // The instructions popup has a page for each kind of instructions.
        var pages = new GameObject[Enum.GetValues(typeof(InstructionsPopup.InstructionType)).Length];
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i] = new GameObject(((InstructionsPopup.InstructionType)i).ToString());
            pages[i].transform.SetParent(ui.InstructionsPopup.transform, false);
        }
        ui.InstructionsPopup.Instructions = pages;
    }

    static void _nameStageTextures(StageData stage)
    {
        stage._BaseRT.name = "RT_Base_" + stage.Index;
        stage._MetRT.name = "RT_Met_" + stage.Index;
    }
}
