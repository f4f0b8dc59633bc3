/*
 * Each physics step, re-renders two textures through materials on one object: base_aTex through
 * material slot 0 into base_rTex, and met_aTex through slot 1 into met_rTex. Start only logs
 * missing assignments and does not stop the per-step blits.
 */
using UnityEngine;

public class BlitPass_BaseandMet: MonoBehaviour
{
    public Texture          base_aTex;
    public RenderTexture    base_rTex;

    public Texture          met_aTex;
    public RenderTexture    met_rTex;

    public GameObject       mat;
    
    void Start()
    {
        if (!base_aTex || !base_rTex)
        {
            Debug.LogError("Base A texture or a render texture are missing, assign them.");
        }

        if (!met_aTex || !met_rTex)
        {
            Debug.LogError("Metallic A texture or a render texture are missing, assign them.");
        }
    }
    
    void FixedUpdate()
    {
        base_rTex.DiscardContents();
        // A pass of -1 draws every pass of the material's shader.
        Graphics.Blit(base_aTex, base_rTex, mat.GetComponent<Renderer>().sharedMaterials[0], -1);

        met_rTex.DiscardContents();
        Graphics.Blit(met_aTex, met_rTex, mat.GetComponent<Renderer>().sharedMaterials[1], -1);
    }
}
