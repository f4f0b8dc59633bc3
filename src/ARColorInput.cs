using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls coloring the light mask materials in the scene.
/// </summary>
public class ARColorInput : MonoBehaviour
{
    public MaterialColorData _MaterialColorData;

    public enum _Channels
    {
        All,
        Channel1,
        Channel2,
        Channel3,
        Channel4
    }

    public _Channels _TargetChannels;

    [Header("Alpha Override")]
    public ARAlphaAsset[] _ARAlphaList;

    [HideInInspector]
    public int _ArAlphaIndex;

    /// <summary>
    /// Calls the color mask method to continiously color each light mask
    /// </summary>
    public void Update()
    {
        ColourARMask();
    }

    /// <summary>
    /// Sets the channel colors.
    /// </summary>
    public void ColourARMask()
    {
        // These are copies of the colours, so changing their alpha below never alters the shared
        // MaterialColorData.
        Color C1 = _MaterialColorData.Channel_1;
        Color C2 = _MaterialColorData.Channel_2;
        Color C3 = _MaterialColorData.Channel_3;
        Color C4 = _MaterialColorData.Channel_4;

        //There is an override capability that overrides other parts of the look say for Eyes. in this case alpha is being overriden.
        //You could override the whole color if you wanted to though.
        if (_ARAlphaList.Length > 0)
        {
            // _ArAlphaIndex must be within _ARAlphaList. It starts at 0 and is only set by
            // ARAlphaOverride to a matching index.
            C1.a = _ARAlphaList[_ArAlphaIndex]._ChannelCol1.a; //Take alpha value from ARAlphaAsset.
            C2.a = _ARAlphaList[_ArAlphaIndex]._ChannelCol2.a;
            C3.a = _ARAlphaList[_ArAlphaIndex]._ChannelCol3.a;
            C4.a = _ARAlphaList[_ArAlphaIndex]._ChannelCol4.a;
        }

        // A single channel is always written into the material's _ChannelCol1, so a one-channel
        // renderer only needs that one property.
        if (_TargetChannels == _Channels.Channel1)
        {
            // Renderer.material creates a per-renderer material instance on first access, and this
            // runs every frame from Update.
            GetComponent<Renderer>().material.SetColor("_ChannelCol1", C1);
        }
        if (_TargetChannels == _Channels.Channel2)
        {
            GetComponent<Renderer>().material.SetColor("_ChannelCol1", C2);
        }
        if (_TargetChannels == _Channels.Channel3)
        {
            GetComponent<Renderer>().material.SetColor("_ChannelCol1", C3);
        }
        if (_TargetChannels == _Channels.Channel4)
        {
            GetComponent<Renderer>().material.SetColor("_ChannelCol1", C4);
        }

        if (_TargetChannels == _Channels.All)
        {
            GetComponent<Renderer>().material.SetColor("_ChannelCol1", C1);
            GetComponent<Renderer>().material.SetColor("_ChannelCol2", C2);
            GetComponent<Renderer>().material.SetColor("_ChannelCol3", C3);
            GetComponent<Renderer>().material.SetColor("_ChannelCol4", C4);
        }
    }
}
