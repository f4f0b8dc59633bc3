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

        // The face: the vertices the animations' paths run over (forehead, temple, cheekbones, jaw, chin, brow,
        // lid, crease, lash line, apple of the cheek, lips).
        var body = mannequin.Mannequin.GetComponent<SkinnedMeshRenderer>();
        body.sharedMesh.vertices = new[]
        {
            new Vector3(0f, 0.08f, 0.09f), new Vector3(-0.06f, 0.05f, 0.06f), new Vector3(-0.055f, 0f, 0.07f),
            new Vector3(-0.05f, -0.05f, 0.05f), new Vector3(0f, -0.08f, 0.08f), new Vector3(0.055f, 0f, 0.07f),
            new Vector3(-0.015f, 0.045f, 0.095f), new Vector3(-0.05f, 0.045f, 0.08f), new Vector3(-0.032f, 0.03f, 0.09f),
            new Vector3(-0.032f, 0.038f, 0.088f), new Vector3(-0.032f, 0.025f, 0.092f), new Vector3(-0.04f, -0.01f, 0.085f),
            new Vector3(-0.02f, -0.035f, 0.1f), new Vector3(0f, -0.03f, 0.105f), new Vector3(0.02f, -0.04f, 0.1f),
        };
        foreach (var morph in morphs) body.sharedMesh.AddBlendShapeFrame(morph, 100f, new Vector3[body.sharedMesh.vertexCount], null, null);

        var makeup = mannequin.MakeupEffects;
        makeup._MannequinMesh = body;
        makeup._EyeController.Mannequin = body;

        // UI objects hold rect transforms: the builder's screen is a portrait phone screen.
        var creator = Get<UIManager>().MannequinCreator;
        creator.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f);
        creator.Helper.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f);
        creator.Helper.FeatureOverlay2.gameObject.AddComponent<LayoutElement>();
    }
}
