using UnityEngine;

/// <summary>
/// Alpha values for each channel of a named style, used to override the alpha of a look.
/// </summary>
[CreateAssetMenu(fileName = "NewAlphaAsset", menuName = "WowHow/AR/Create Alpha Asset", order = 1)]
public class ARAlphaAsset : ScriptableObject
{
    [Header("Natural, Evening Look, Bridal")]
    public string _StyleName;
    /// <summary>
    /// Only the alpha of each channel colour is read, by ARColorInput, which takes _ChannelCol1 to
    /// _ChannelCol4 at the index chosen by style name.
    /// </summary>
    public Vector4 _ActiveChannels;
    public Color _ChannelCol1;
    public Color _ChannelCol2;
    public Color _ChannelCol3;
    public Color _ChannelCol4;
}
