// The player's part of the Unity scene for the AR face try-on: what the scene holds under FaceTracker
// beyond blank references (the AR look data are in src/Data, FaceTracker.ARMask.*.json).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
    static void _setUpAR()
    {
        var tracker = Get<FaceTracker>();
        // The tracker's camera group holds the Visage camera, whose field of view follows the tracker.
        Get<CameraController>().VisageCamera.transform.SetParent(tracker.Cameras.transform, false);
        // A mask's first stage blits two base textures (skin tone and black).
        tracker.ARMask._BaseTx = new[] { new Texture2D(2, 2), new Texture2D(2, 2) };
        // The lipstick mesh takes its colour through its renderer's material.
        tracker.Lipstick.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));

        // The face mesh's light mask, coloured per channel, with an alpha asset for each browsed style;
        // the browse screen's alpha override picks the style's.
        var face = tracker.Face.gameObject;
        face.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        var light = face.AddComponent<ARColorInput>();
        Placeholders.Fill(light, face);
        light._ARAlphaList = new ARAlphaAsset[3];
        string[] styles = { "Natural", "Evening", "Bridal" };
        for (int i = 0; i < styles.Length; i++)
        {
            light._ARAlphaList[i] = ScriptableObject.CreateInstance<ARAlphaAsset>();
            light._ARAlphaList[i].name = light._ARAlphaList[i]._StyleName = styles[i];
            light._ARAlphaList[i]._ChannelCol1 = light._ARAlphaList[i]._ChannelCol2 = Color.white;
            light._ARAlphaList[i]._ChannelCol3 = light._ARAlphaList[i]._ChannelCol4 = Color.white;
        }
        Get<UIManager>().BrowseLooks._ARAlphaOverride._ARColourInput = new[] { light };

        // The colour assets are shared: each AR stage's json names the stage reveal it shows, whose group's colours
        // LookBuilder writes; the light mask's four channels are the eye shadow's.
        var colours = new Dictionary<string, MaterialColorData>();
        foreach (var group in _revealGroups())
            foreach (var reveal in group.StageReveal) colours[reveal.StageID] = group.ColorData;
        var mask = tracker.ARMask;
        foreach (var look in new[] { mask._ArLookData, mask._BlusherLookData, mask._ContourLookData, mask._ContourHighLowLookData })
            foreach (var stage in look._ArStageData) stage._MaterialColorData = colours[stage._MaterialColorData.name];
        light._MaterialColorData = colours["ID_Reveal_Eyeshadow"];
    }
}
