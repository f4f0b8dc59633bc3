/*
 * Copies a texture into a render texture through a material, after discarding the output's old
 * contents. It skips the copy when the material, the texture or the output is null.
 */
using UnityEngine;

[System.Serializable]
public class BlitPass
{
	public Material _SingleBlit;
    public void BlitPassRT(Texture Tex, RenderTexture Output, Material mat)
    {

        //Discard the previous contents of the output.
        if (Output != null)
        {
            Output.DiscardContents();
        }

        //Perform the blit.
        if (mat != null)
        {
            if (Tex != null)
            {
                if (Output != null)
                {
                    Graphics.Blit(Tex, Output, mat);
                }
            }
        }

    }

}
