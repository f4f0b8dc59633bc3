using UnityEngine;

/// <summary>
/// Shows the final render texture on this object's own material instance.
/// </summary>
public class CombinedPass : MonoBehaviour {

    public Texture2D        _FallBackTx;
    public RenderTexture    _FinalPassRtx;

    // Use this for initialization
    void Start()
    {
        GetComponent<Renderer>().material.SetTexture("_MainTex", _FinalPassRtx);
    }

    // Update is called once per frame
    void Update()
    {
    }

}
