/*
 * Serializable settings for one step: sprite-sheet animation layout and speed, a morph state, fade
 * timing, eyelash and false-eyelash options, fade ramps, a channel mask and a blink flag.
 */
using UnityEngine;

[System.Serializable]
public class Step
{
    public string StepID;
    public string Title;

    [Header("Animation Sheet")]
    public int _IndexLength;
    public int _RowLength;
    public int _ColumnLength;
    public int _FPS;

    public Texture2D _SpriteSheet;

    [Header("Set a Morph to a state")]
    public SetMorphState _SetMorphState;

    [Header("Fade Step for animation")]
    public bool _UseFade;
    public float _IndexDelay = 1.0f;
    public float _FadeSpeed = 0.1f;

    [Header("Eyelashes")]
    public Mascara _Mascara;
    [Header("False Eyelashes")]
    public FalseEyelashes _FalseEyelashes;

    [Header("Fade using Ramp")]
    public FadeRamp[] _FadeRamp;

    [Header("Using Channel?")]
    public Vector4 _ChannelRGBA = new Vector4(1f, 0f, 0f, 0f);

    [Header("Disable Blink Controller")]
    public bool _EnableBlink = true;
    
}

[System.Serializable]
public class Mascara
{
    public bool _Use;
    public float _Delay;
    /// <summary>
    /// Top and bottom both default to 2.5.
    /// </summary>
    public float _Top = 2.5f;
    public float _Bottom = 2.5f;
}
