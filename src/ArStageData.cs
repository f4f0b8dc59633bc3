/*
 * Describes one stage of a look. Its colours come from a MaterialColorData, with optional
 * per-channel alpha overrides. SetColour loads four packed colours onto both blit materials and
 * then passes its mask settings to MaskLayer.UpdateArLook, which marks the stage ready.
 */
using UnityEngine;

/// <summary>
/// An ARLook is made up of stages, this describes a stage, like base color, highlighter, etc
/// </summary>
[CreateAssetMenu(fileName = "ArStageName", menuName = "WowHow/AR/Create Stage", order = 1)]
public class ArStageData : ScriptableObject {

    public string _ArStageID;
    public MaterialColorData _MaterialColorData;
    [Header("Override Alpha")]
    public bool _AlphaOverride;
    public Color _AlphaChannel1;
    public Color _AlphaChannel2;
    public Color _AlphaChannel3;
    public Color _AlphaChannel4;
    [Space(10)]
    public MaskLayer _Mask;

    /// <summary>
    /// Sets the colors, uses vector notation to make up a color for each channel. Lack of 4 vector mask channels put into color 
    /// property and unpacked on shader.
    /// </summary>
    /// <param name="blitMatColor"></param>
    /// <param name="blitMatAlpha"></param>
    public void SetColour(Material blitMatColor, Material blitMatAlpha)
    {
        //Maintains Master Alpha.
        Color ch1 = _MaterialColorData.Channel_5;
        Color ch2 = _MaterialColorData.Channel_2;
        Color ch3 = _MaterialColorData.Channel_3;
        Color ch4 = _MaterialColorData.Channel_4;

        // The default alphas come from the source colours. When _AlphaOverride is set, all four
        // are replaced by the alphas of the _AlphaChannel fields.
        float C1A = ch1.a;
        float C2A = ch2.a;
        float C3A = ch3.a;
        float C4A = ch4.a;

        if (_AlphaOverride)
        {
            C1A = _AlphaChannel1.a;
        }
        if (_AlphaOverride)
        {
            C2A = _AlphaChannel2.a;
        }
        if (_AlphaOverride)
        {
            C3A = _AlphaChannel3.a;
        }
        if (_AlphaOverride)
        {
            C4A = _AlphaChannel4.a;
        }

        // Overwrites the RGB of each _AlphaChannel field with the matching source colour while
        // keeping its alpha, so the stage asset itself is modified.
        _AlphaChannel1 = new Vector4(_MaterialColorData.Channel_1.r, _MaterialColorData.Channel_1.g, _MaterialColorData.Channel_1.b, _AlphaChannel1.a);
        _AlphaChannel2 = new Vector4(_MaterialColorData.Channel_2.r, _MaterialColorData.Channel_2.g, _MaterialColorData.Channel_2.b, _AlphaChannel2.a);
        _AlphaChannel3 = new Vector4(_MaterialColorData.Channel_3.r, _MaterialColorData.Channel_3.g, _MaterialColorData.Channel_3.b, _AlphaChannel3.a);
        _AlphaChannel4 = new Vector4(_MaterialColorData.Channel_4.r, _MaterialColorData.Channel_4.g, _MaterialColorData.Channel_4.b, _AlphaChannel4.a);

        // Each channel goes to one of _ColorR, _ColorG, _ColorB or _ColorA, taking RGB from
        // Channel_1 to Channel_4 and alpha from the step above. For example, Channel_2 =
        // (1,0,0,0.8) with an override alpha of 0.3 gives _ColorG = (1,0,0,0.3) on both materials.
        blitMatColor.SetColor("_ColorR", new Vector4(_AlphaChannel1.r, _AlphaChannel1.g, _AlphaChannel1.b, C1A));
        blitMatColor.SetColor("_ColorG", new Vector4(_AlphaChannel2.r, _AlphaChannel2.g, _AlphaChannel2.b, C2A));
        blitMatColor.SetColor("_ColorB", new Vector4(_AlphaChannel3.r, _AlphaChannel3.g, _AlphaChannel3.b, C3A));
        blitMatColor.SetColor("_ColorA", new Vector4(_AlphaChannel4.r, _AlphaChannel4.g, _AlphaChannel4.b, C4A));
        blitMatAlpha.SetColor("_ColorR", new Vector4(_AlphaChannel1.r, _AlphaChannel1.g, _AlphaChannel1.b, C1A));
        blitMatAlpha.SetColor("_ColorG", new Vector4(_AlphaChannel2.r, _AlphaChannel2.g, _AlphaChannel2.b, C2A));
        blitMatAlpha.SetColor("_ColorB", new Vector4(_AlphaChannel3.r, _AlphaChannel3.g, _AlphaChannel3.b, C3A));
        blitMatAlpha.SetColor("_ColorA", new Vector4(_AlphaChannel4.r, _AlphaChannel4.g, _AlphaChannel4.b, C4A));

        // This call must come last because it sets mask properties on the same materials and sets
        // _Mask._Ready, which ArLookHandler checks.
        _Mask.UpdateArLook(blitMatColor, blitMatAlpha);
    }
}
