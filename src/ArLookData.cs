using UnityEngine;

/// <summary>
/// A look consists of stages, ie base color, lip gloss, illuminator, like base look or foundation and concealer etc.
/// </summary>
[CreateAssetMenu(fileName = "ARLookName", menuName = "WowHow/AR/Create Look", order = 1)]
public class ArLookData : ScriptableObject {

    [Header("Stages In Look")]
    public ArStageData[] _ArStageData;
    /// <summary>
    /// The look's mapping is passed to FaceTracker at the start of each generation.
    /// </summary>
    public TextAsset TextureCoordsMapping;
}
