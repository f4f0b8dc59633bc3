// The player's part of the Unity scene for the mannequin: the stand-in's mesh with a blend shape for every
// morph the features, sliders and animations name, the eyebrow objects, and the mannequin builder's UI rects.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void _setUpMannequin()
    {
        var mannequin = Get<MannequinController>();
        var features = Get<DataManager>().Features;
        var morphs = new List<string> { "Blink" };
        foreach (var group in features.GetFeatureGroups())
            foreach (var item in group.Features)
                if (!string.IsNullOrEmpty(item.MorphID)) morphs.Add(item.MorphID);
                else
                {
                    var brow = new GameObject(item.EyebrowID);
                    brow.transform.SetParent(mannequin.EyeBrows.transform, false);
                }
        foreach (var slider in new[] { features.Age, features.Weight })
            if (!string.IsNullOrEmpty(slider.MorphID)) morphs.Add(slider.MorphID);
        var animations = Get<DataManager>().Animations.Animations;
        foreach (var field in typeof(TutorialAnimations).GetFields())
            if (field.GetValue(animations) is TutorialAnimationAsset[] list)
                foreach (var animation in list)
                    if (!string.IsNullOrEmpty(animation.MorphID) && !morphs.Contains(animation.MorphID)) morphs.Add(animation.MorphID);

        var body = mannequin.Mannequin.GetComponent<SkinnedMeshRenderer>();
        var vertices = new Vector3[3];
        body.sharedMesh.vertices = vertices;
        foreach (var morph in morphs) body.sharedMesh.AddBlendShapeFrame(morph, 100f, vertices, null, null);

        var makeup = mannequin.MakeupEffects;
        makeup._MannequinMesh = body;
        makeup._EyeController.Mannequin = body;
        // Each stage draws into render textures of its own.
        foreach (var stage in makeup._LookData._StageData)
        {
            stage._BaseRT.name = stage.name + "_Base";
            stage._MetRT.name = stage.name + "_Met";
        }

        // UI objects hold rect transforms: the builder's screen is a portrait phone screen.
        var creator = Get<UIManager>().MannequinCreator;
        creator.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f);
        creator.Helper.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f);
        creator.Helper.FeatureOverlay2.gameObject.AddComponent<LayoutElement>();
    }
}
