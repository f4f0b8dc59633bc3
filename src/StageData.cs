using UnityEngine;

/// <summary>
/// One make-up stage of a look: its steps, the material values and render textures the reveal
/// draws into, and the stage's options.
/// </summary>
[CreateAssetMenu(fileName = "StageName", menuName = "ZenroNex/Create Stage", order = 2)]
public class StageData : ScriptableObject
{
    public string StageID;
    public string title;
    public int Index;

    public Step[] _Step;

    [Header("Materials")]
    public MaterialValue _MaterialValue;
    public Iridescence _Iridescence;

    [Header("Stage Options")]
    public bool _SkipStage;
    public bool dualPass;
    public bool skipRT;

    [Header("Render Textures")]
    public RenderTexture _BaseRT;
    public RenderTexture _MetRT;
    public PrevRTOverride _PrevRTOverride;

    [Header("Morphs")]
    public SetMorphState _SetMorphState;

    [Header("Eyebrow Mask")]
    public bool _EyebrowMask;
    public Texture _EyebrowMaskList;
    public int[] _LayerNumbers;
}
