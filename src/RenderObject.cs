/*
 * Settings for one rendered preview: its id, the object to activate, the capturing camera, the
 * colourable materials, and an alpha override where -1 leaves alpha unchanged.
 */
using UnityEngine;

public class RenderObject : MonoBehaviour
{
    public string ObjectId;
    public GameObject Object;
    public Camera RenderCam;
    public Material[] MatsToColour;
    public float AlphaOverride = -1;

    public void SetRenderTexture(RenderTexture renderTex)
    {
        RenderCam.targetTexture = renderTex;
    }
}
