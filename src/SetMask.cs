/*
 * Serializable mask selection: a mask type, a target cell and a texture, plus the Diced8 blit
 * settings that MaterialValue uses to bake the cell into _MaskComp.
 */
using UnityEngine;

[System.Serializable]
public class _SetMask
{
	// Possible mask types
	public enum _MaskType
    {
        Single,
        Quad,
        Diced8,
        Diced8_AR
    }
    public _MaskType _SetMaskType;

	// Types of quad type masks
	public enum _QuadMask
    {
        TopLeft,
        TopMiddleLeft,
        TopMiddleRight,
        TopRight,
        BottomLeft,
        BottomMiddleLeft,
        BottomMiddleRight,
        BottomRight
    }
	/// <summary>
	/// All eight targets are placed for Diced8 masks; Quad handling places only the four corners.
	/// </summary>
	public _QuadMask _MaskTarget;

	public Texture2D _Mask;

	[Header("Diced 8 settings")]
	public _Diced8 _Diced8;

}
[System.Serializable]
public class _Diced8
{
	public BlitPass _BlitPass;
	public RenderTexture _MaskComp;
	
}
