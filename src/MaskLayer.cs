/*
 * Holds per-stage mask settings that point both blit materials at one cell of a mask texture
 * through the _Mask offset and scale. _SetMask's type and target choose the cell. Quad, Diced8_AR
 * and Single sample the mask directly. Diced8 first blits the chosen cell through a helper pass
 * into a separate render texture and gives the materials that whole texture. UpdateArLook ends by
 * setting _Ready, which ArLookHandler checks after each stage's SetColour.
 */
using System;
using UnityEngine;

/// <summary>
/// Helps set the mask for each render texture.
/// </summary>
[Serializable]
public class MaskLayer
{
    public _SetMask _SetMask;
    /// <summary>
    /// This is written to _RevealSwitch on both materials and defaults to all ones.
    /// </summary>
    public Vector4 _RevealChannel = new Vector4(1f, 1f, 1f, 1f);
    /// <summary>
    /// Set true at the end of each UpdateArLook; ArLookHandler clears it before and after using a
    /// stage.
    /// </summary>
    [HideInInspector]
    public bool _Ready;

    /// <summary>
    /// Sets the mask texture, offset and scale on the blit materials.
    /// </summary>
    /// <param name="blitMatColor"></param>
    /// <param name="blitMatAlpha"></param>
    public void UpdateArLook(Material blitMatColor, Material blitMatAlpha)
    {
        //This determines which color channel shows.
        blitMatColor.SetVector("_RevealSwitch", _RevealChannel);
        blitMatAlpha.SetVector("_RevealSwitch", _RevealChannel);

        //Default offset and scale for full image.
        Vector2 offset = new Vector2(0, 0);
        Vector2 scale = new Vector2(1, 1);

        // These values stay in force only when the mask type matches none of the branches below,
        // and in that case the _Mask texture is not set either.
        blitMatColor.SetTextureOffset("_Mask", new Vector2(1, 2));
        blitMatColor.SetTextureScale("_Mask", new Vector2(0.23f, 0.323f));
        blitMatAlpha.SetTextureOffset("_Mask", new Vector2(1, 2));
        blitMatAlpha.SetTextureScale("_Mask", new Vector2(0.23f, 0.323f));
        
        // The target enum has eight cells, but each type reads only the cells its grid contains.
        if (_SetMask._SetMaskType == _SetMask._MaskType.Quad)
        {

            // Quad splits the mask into 2x2 cells, so TopRight at offset (0.5,0.5) samples u and v
            // from 0.5 to 1. Any target other than the four corners leaves the offset at (0,0),
            // the same cell as BottomLeft.
            scale = new Vector2(0.5f, 0.5f);

            if (_SetMask._MaskTarget == _SetMask._QuadMask.TopLeft)
            {
                offset = new Vector2(0, 0.5f);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.TopRight)
            {
                offset = new Vector2(0.5f, 0.5f);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomLeft)
            {
                offset = new Vector2(0, 0);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomRight)
            {
                offset = new Vector2(0.5f, 0);
            }

            // Offset and scale go to both materials so that the colour and alpha passes read the
            // same cell.
            blitMatColor.SetTextureOffset("_Mask", offset);
            blitMatColor.SetTextureScale("_Mask", scale);
            blitMatAlpha.SetTextureOffset("_Mask", offset);
            blitMatAlpha.SetTextureScale("_Mask", scale);
            blitMatColor.SetTexture("_Mask", _SetMask._Mask);
            blitMatAlpha.SetTexture("_Mask", _SetMask._Mask);
        }
        else if (_SetMask._SetMaskType == _SetMask._MaskType.Diced8)
        {
            // Diced8 samples a half-size window in steps of 0.25. For example, TopMiddleLeft at
            // offset 0.1433 covers u from 0.1433 to 0.6433, and the left window starts below 0.
            scale = new Vector2(0.5f, 0.5f);

            if (_SetMask._MaskTarget == _SetMask._QuadMask.TopLeft)
            {
                offset = new Vector2(-0.1067f, 0.5f);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.TopRight)
            {
                offset = new Vector2(0.6433f, 0.5f);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.TopMiddleLeft)
            {
                offset = new Vector2(0.1433f, 0.5f);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.TopMiddleRight)
            {
                offset = new Vector2(0.3933f, 0.5f);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomLeft)
            {
                offset = new Vector2(-0.1067f, 0);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomMiddleLeft)
            {
                offset = new Vector2(0.1433f, 0);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomMiddleRight)
            {
                offset = new Vector2(0.3933f, 0);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomRight)
            {
                offset = new Vector2(0.6433f, 0);
            }

            // The helper pass's own material cuts the cell into _MaskComp. Its offset and scale
            // are changed here and stay changed after this call.
            Material tempMat = _SetMask._Diced8._BlitPass._SingleBlit;

            tempMat.SetTextureOffset("_Mask", offset);
            tempMat.SetTextureScale("_Mask", scale);

            RenderTexture maskComp = _SetMask._Diced8._MaskComp;
            _SetMask._Diced8._BlitPass.BlitPassRT(_SetMask._Mask, maskComp, tempMat);

            // maskComp already holds only the chosen cell, so the blit materials sample it whole.
            blitMatColor.SetTextureOffset("_Mask", new Vector2(0, 0));
            blitMatColor.SetTextureScale("_Mask", new Vector2(1, 1));
            blitMatAlpha.SetTextureOffset("_Mask", new Vector2(0, 0));
            blitMatAlpha.SetTextureScale("_Mask", new Vector2(1, 1));
            blitMatColor.SetTexture("_Mask", maskComp);
            blitMatAlpha.SetTexture("_Mask", maskComp);
        }
        else if (_SetMask._SetMaskType == _SetMask._MaskType.Diced8_AR)
        {
            //Special case as missing one block.
            scale = new Vector2(0.25f, 0.5f);

            // Diced8_AR uses a 4x2 grid of quarter-wide, half-high cells. For example,
            // BottomMiddleRight at (0.5,0) samples u from 0.5 to 0.75 and v from 0 to 0.5.
            if (_SetMask._MaskTarget == _SetMask._QuadMask.TopLeft)
            {
                offset = new Vector2(0, 0.5f);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.TopRight)
            {
                offset = new Vector2(0.75f, 0.5f);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.TopMiddleLeft)
            {
                offset = new Vector2(0.25f, 0.5f);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.TopMiddleRight)
            {
                offset = new Vector2(0.5f, 0.5f);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomLeft)
            {
                offset = new Vector2(0, 0);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomMiddleLeft)
            {
                offset = new Vector2(0.25f, 0);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomMiddleRight)
            {
                offset = new Vector2(0.5f, 0);
            }
            else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomRight)
            {
                offset = new Vector2(0.75f, 0);
            }

            blitMatColor.SetTextureOffset("_Mask", offset);
            blitMatColor.SetTextureScale("_Mask", scale);
            blitMatAlpha.SetTextureOffset("_Mask", offset);
            blitMatAlpha.SetTextureScale("_Mask", scale);
            blitMatColor.SetTexture("_Mask", _SetMask._Mask);
            blitMatAlpha.SetTexture("_Mask", _SetMask._Mask);
        }
        else if (_SetMask._SetMaskType == _SetMask._MaskType.Single)
        {
            // Single uses the whole mask texture.
            offset = new Vector2(0, 0);
            scale = new Vector2(1, 1);
            blitMatColor.SetTextureOffset("_Mask", offset);
            blitMatColor.SetTextureScale("_Mask", scale);
            blitMatAlpha.SetTextureOffset("_Mask", offset);
            blitMatAlpha.SetTextureScale("_Mask", scale);
            blitMatColor.SetTexture("_Mask", _SetMask._Mask);
            blitMatAlpha.SetTexture("_Mask", _SetMask._Mask);
        }

        // This line is reached for every mask type, including types that no branch handles.
        _Ready = true;
    }
}
