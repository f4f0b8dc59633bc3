/*
 * Each physics step, re-renders Norm_aTex into Norm_rTex through material slot 2 of mat's
 * Renderer, discarding the old contents first since the blit replaces them.
 */
using UnityEngine;

public class BlitPass_Normal : MonoBehaviour {

    public Texture Norm_aTex;
    public RenderTexture Norm_rTex;
    public GameObject mat;
    
    // Use this for initialization
    void Start()
    {
        if (!Norm_aTex || !Norm_rTex)
        {
            Debug.LogError("Base A texture or a render texture are missing, assign them.");
        }
    }
    

    void FixedUpdate()
    {
        Norm_rTex.DiscardContents();
        Graphics.Blit(Norm_aTex, Norm_rTex, mat.GetComponent<Renderer>().sharedMaterials[2], -1);
    }
}
