/*
 * Sets up a stage's base and metallic materials from serialized mask, colour and finish settings.
 * UpdateValues picks the _Mask texture and its UV window by mask type; for Diced8 it first bakes
 * the chosen cell, optionally blended with a second cell, into a render texture through blits.
 * When a grab stage is set on a Quad mask, GrabDynamicMask does the same for that stage's mask
 * under _DynamicMask. Both methods then push colour channels, per-channel metallic and smoothness
 * values, and detail settings. The four private UV fields are scratch state that DicedUVTarget
 * writes and the two update methods read.
 */
using UnityEngine;
//-------------------------------------
// A data containing a material reveal
//-------------------------------------
[System.Serializable]
public class MaterialValue
{
	/// <summary>
	/// Chooses the mask texture, its type and which cell of it this stage uses.
	/// </summary>
	[Header("Mask Selection")]
	public _SetMask _SetMask;

	/// <summary>
	/// A second cell, used only by Diced8 masks and blended with the set mask when its texture is
	/// non-null.
	/// </summary>
	[Header("Blended Mask")]
	public _SetMask _BlendedMask;

	[Header("Stage Specific Materials")]
	public Material _BaseMat;
	public Material _MetallicMat;				

	[Header("Mask from Alternative Stage")]
	public string _TypeToGrab;
	/// <summary>
	/// When this is non-null on a Quad mask, UpdateValues also binds this stage's mask as
	/// _DynamicMask.
	/// </summary>
	public StageData _GrabStage;
	/// <summary>
	/// Passed to both materials as _DmChannel whenever a dynamic mask is bound.
	/// </summary>
	public Vector4 _GrabChannel = new Vector4(0,0,0,0);

	/// <summary>
	/// Channel_1 reaches the metallic material only; channels 2 to 4 go to both materials.
	/// </summary>
	public MaterialColorData _ColorData;

	[Header("Reveal Switches")]
	public Vector4 _BaseReveal = new Vector4(0,0,0,0);
	public Vector4 _MetReveal = new Vector4(0,0,0,0);

	[Header("Metallic Values")]
	public Vector4 _MetallicValue = new Vector4();
	public Vector4 _SmoothnessValue = new Vector4();

	/// <summary>
	/// Scratch UV windows shared by the methods below; each update method resets them first, and
	/// DicedUVTarget fills one pair.
	/// </summary>
	private Vector2 uv1_offset;
	private Vector2 uv1_tiling;
	private Vector2 uv2_offset;
	private Vector2 uv2_tiling;

	/// <summary>
	/// Call this after _SetMask and both materials are assigned, and for Diced8 also the blit
	/// materials and _MaskComp, because they are dereferenced directly.
	/// </summary>
	public void UpdateValues(Iridescence _Iridescence)
	{ 
		//Deafult offsets
		uv1_offset = new Vector2(0,0);
		// Identity window, offset 0 and scale 1, so the whole mask texture is sampled unless a
		// branch narrows it.
		uv1_tiling = new Vector2(1,1);

		uv2_offset = new Vector2(0,0);
		uv2_tiling = new Vector2(1,1);

		// Set Offsets based on Mask Type
		if(_SetMask._SetMaskType == _SetMask._MaskType.Quad)
		{
			// A Quad mask holds four cells: scale 0.5 shows one quarter and the offset picks it,
			// so TopRight gives offset (0.5, 0.5). The middle targets match no case and keep
			// offset (0, 0), the bottom-left cell.
			uv1_tiling = new Vector2(0.5f,0.5f);
			if(_SetMask._MaskTarget == _SetMask._QuadMask.TopLeft) {uv1_offset = new Vector2(0,.5f);}
			else if (_SetMask._MaskTarget == _SetMask._QuadMask.TopRight) {uv1_offset = new Vector2(.5f,.5f);}
			else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomLeft) {uv1_offset = new Vector2(0,0);}
			else if (_SetMask._MaskTarget == _SetMask._QuadMask.BottomRight) {uv1_offset = new Vector2(.5f,0);}

					
			_BaseMat.SetTextureOffset("_Mask", uv1_offset);
			_BaseMat.SetTextureScale("_Mask", uv1_tiling);

			_MetallicMat.SetTextureOffset("_Mask", uv1_offset);
			_MetallicMat.SetTextureScale("_Mask", uv1_tiling);

			// This is called after the _Mask offset and scale are set, because GrabDynamicMask
			// resets the shared UV fields. The colour and detail values it writes are then
			// overwritten by the rest of this method.
			if(_GrabStage != null)  {GrabDynamicMask(_Iridescence);}

			_BaseMat.SetTexture("_Mask", _SetMask._Mask);
			_MetallicMat.SetTexture("_Mask", _SetMask._Mask);

		} 
		else if(_SetMask._SetMaskType == _SetMask._MaskType.Diced8)
		{
			// The Diced8 path bakes the selected cell into _MaskComp with blits, then shows that
			// render texture whole on both materials.
			RenderTexture tempRT = null;
			Material blendMat = _BlendedMask._Diced8._BlitPass._SingleBlit;
			Material setMat = _SetMask._Diced8._BlitPass._SingleBlit;
			RenderTexture getRT = _SetMask._Diced8._MaskComp;

			// With a blended mask, its cell is blitted into a temporary texture using the uv2
			// window. The set mask's cell is then blitted with the blend material, which reads
			// that texture as _BlendedMask.
			if(_BlendedMask._Mask != null)
			{
				// Setup the blended mask
				DicedUVTarget(_BlendedMask._MaskTarget, 2);

				setMat.SetTextureOffset("_Mask", uv2_offset);
				setMat.SetTextureScale("_Mask", uv2_tiling);

				// The texture is 2048 by 1024 with 32-bit colour and no depth buffer; it must stay
				// alive until the final blit has read it.
				tempRT = RenderTexture.GetTemporary(1024*2, 512*2, 0, RenderTextureFormat.ARGB32);				

				// Create a render texture out of the blended mask
				_BlendedMask._Diced8._BlitPass.BlitPassRT(_BlendedMask._Mask, tempRT, setMat);

				// Setup the final mask
				DicedUVTarget(_SetMask._MaskTarget, 1);

				blendMat.SetTextureOffset("_Mask", uv1_offset);
				blendMat.SetTextureScale("_Mask", uv1_tiling);

				blendMat.SetTexture("_BlendedMask", tempRT);

				// Set up the final rendertexture
				_SetMask._Diced8._BlitPass.BlitPassRT(_SetMask._Mask,  getRT, blendMat);

				// Returned to the pool only after the final blit has used it.
				RenderTexture.ReleaseTemporary(tempRT);
			}
			else
			{
				// Setup the final mask

				DicedUVTarget(_SetMask._MaskTarget, 1);

				// Without a blended mask, one blit of the set mask's cell with its own blit
				// material fills _MaskComp.
				setMat.SetTextureOffset("_Mask", uv1_offset);
				setMat.SetTextureScale("_Mask", uv1_tiling);

				_SetMask._Diced8._BlitPass.BlitPassRT(_SetMask._Mask, getRT, setMat);
			}


			// The composite already holds only the selected cell, so both materials sample it with
			// the identity window.
			_BaseMat.SetTextureOffset("_Mask", new Vector2(0,0));
			_BaseMat.SetTextureScale("_Mask", new Vector2(1,1));

			_MetallicMat.SetTextureOffset("_Mask", new Vector2(0,0));
			_MetallicMat.SetTextureScale("_Mask", new Vector2(1,1));
		
			_BaseMat.SetTexture("_Mask", getRT);
			_MetallicMat.SetTexture("_Mask", getRT);
		}
		else if(_SetMask._SetMaskType == _SetMask._MaskType.Single)
		{
			// Single masks use the whole texture.
			uv1_offset = new Vector2(0,0);
			uv1_tiling = new Vector2(1,1);

			_BaseMat.SetTextureOffset("_Mask", uv1_offset);
			_BaseMat.SetTextureScale("_Mask", uv1_tiling);

			_MetallicMat.SetTextureOffset("_Mask", uv1_offset);
			_MetallicMat.SetTextureScale("_Mask", uv1_tiling);

			_BaseMat.SetTexture("_Mask", _SetMask._Mask);
			_MetallicMat.SetTexture("_Mask", _SetMask._Mask);		
		}

		// Reached for every mask type, including Diced8_AR, which matches no branch above and
		// leaves the mask bindings as they were.
		_BaseMat.SetColor("_ColorG", _ColorData.Channel_2);
		_BaseMat.SetColor("_ColorB", _ColorData.Channel_3);
		_BaseMat.SetColor("_ColorA", _ColorData.Channel_4);
		
		_MetallicMat.SetColor("_ColorR", _ColorData.Channel_1);
		_MetallicMat.SetColor("_ColorG", _ColorData.Channel_2);
		_MetallicMat.SetColor("_ColorB", _ColorData.Channel_3);
		_MetallicMat.SetColor("_ColorA", _ColorData.Channel_4);

		_MetallicMat.SetFloat("_Smoothness1", _SmoothnessValue.x);
		_MetallicMat.SetFloat("_Smoothness2", _SmoothnessValue.y);
		_MetallicMat.SetFloat("_Smoothness3", _SmoothnessValue.z);
		_MetallicMat.SetFloat("_Smoothness4", _SmoothnessValue.w);

		_MetallicMat.SetFloat("_Metallic1", _MetallicValue.x);
		_MetallicMat.SetFloat("_Metallic2", _MetallicValue.y);
		_MetallicMat.SetFloat("_Metallic3", _MetallicValue.z);
		_MetallicMat.SetFloat("_Metallic4", _MetallicValue.w);

		// Matte finishes and missing detail maps share this branch, and scale 10 is set either
		// way. A map here means Matte, which gets power 2 and smoothness 0.25; no map clears the
		// detail texture and zeroes both values.
		if(_Iridescence._EyeshadowType == Iridescence._IridescenceType.Matte || _Iridescence._DetailMap == null)
		{
			_MetallicMat.SetTextureScale("_Detail", new Vector2(10,10));
 			if(_Iridescence._DetailMap != null)
			{
				_MetallicMat.SetTexture("_Detail", _Iridescence._DetailMap);
				_MetallicMat.SetFloat("_DetailPower", 2f);
				_MetallicMat.SetFloat("_DetailSmoothness", 0.25f);
			}
			if(_Iridescence._DetailMap == null)
			{
				_MetallicMat.SetTexture("_Detail", null);
  				_MetallicMat.SetFloat("_DetailPower", 0f);
				_MetallicMat.SetFloat("_DetailSmoothness", 0f);
			}
		}
		else if(_Iridescence._EyeshadowType == Iridescence._IridescenceType.Glitter && _Iridescence._DetailMap != null)
		{
			// Glitter uses a 6x tile, power 10 and smoothness 6; Shimmer below uses a coarser 3x
			// tile with smoothness 0.5.
			_MetallicMat.SetTexture("_Detail", _Iridescence._DetailMap);
			_MetallicMat.SetTextureScale("_Detail", new Vector2(6,6));
			_MetallicMat.SetFloat("_DetailPower", 10f);
			_MetallicMat.SetFloat("_DetailSmoothness", 6);
		}
		else if(_Iridescence._EyeshadowType == Iridescence._IridescenceType.Shimmer && _Iridescence._DetailMap != null)
		{
			_MetallicMat.SetTexture("_Detail", _Iridescence._DetailMap);
			_MetallicMat.SetTextureScale("_Detail", new Vector2(3,3));
			_MetallicMat.SetFloat("_DetailPower", 10f);
			_MetallicMat.SetFloat("_DetailSmoothness", 0.5f);
		}

		// Copies the base material's reveal mask window so that both materials reveal the same
		// region.
		_MetallicMat.SetTextureOffset("_RevealMask", _BaseMat.GetTextureOffset("_RevealMask"));
		_MetallicMat.SetTextureScale("_RevealMask", _BaseMat.GetTextureScale("_RevealMask"));


	}

	/// <summary>
	/// Binds the grab stage's set mask as _DynamicMask on both materials, using the same mask-type
	/// rules as UpdateValues, and sets _DmChannel from _GrabChannel. It reads the grab stage's
	/// MaterialValue, so that stage's masks must be assigned.
	/// </summary>
	public void GrabDynamicMask(Iridescence _Iridescence)
	{
		//Deafult offsets
		uv1_offset = new Vector2(0,0);
		uv1_tiling = new Vector2(1,1);

		uv2_offset = new Vector2(0,0);
		uv2_tiling = new Vector2(1,1);

		// Set Offsets based on Mask Type
		if(_GrabStage._MaterialValue._SetMask._SetMaskType == _SetMask._MaskType.Quad)
		{
			// Same quadrant offsets as UpdateValues; the middle targets keep (0, 0).
			uv1_tiling = new Vector2(0.5f,0.5f);
			if(_GrabStage._MaterialValue._SetMask._MaskTarget == _SetMask._QuadMask.TopLeft) {uv1_offset = new Vector2(0,.5f);}
			else if (_GrabStage._MaterialValue._SetMask._MaskTarget == _SetMask._QuadMask.TopRight) {uv1_offset = new Vector2(.5f,.5f);}
			else if (_GrabStage._MaterialValue._SetMask._MaskTarget == _SetMask._QuadMask.BottomLeft) {uv1_offset = new Vector2(0,0);}
			else if (_GrabStage._MaterialValue._SetMask._MaskTarget == _SetMask._QuadMask.BottomRight) {uv1_offset = new Vector2(.5f,0);}

					
			_BaseMat.SetTextureOffset("_DynamicMask", uv1_offset);
			_BaseMat.SetTextureScale("_DynamicMask", uv1_tiling);

			_MetallicMat.SetTextureOffset("_DynamicMask", uv1_offset);
			_MetallicMat.SetTextureScale("_DynamicMask", uv1_tiling);

			_BaseMat.SetVector("_DmChannel", _GrabChannel);
			_MetallicMat.SetVector("_DmChannel", _GrabChannel);

			_BaseMat.SetTexture("_DynamicMask", _GrabStage._MaterialValue._SetMask._Mask);
			_MetallicMat.SetTexture("_DynamicMask", _GrabStage._MaterialValue._SetMask._Mask);

		} 
		else if(_GrabStage._MaterialValue._SetMask._SetMaskType == _SetMask._MaskType.Diced8)
		{

			RenderTexture tempRT = null;
			Material blendMat = _GrabStage._MaterialValue._BlendedMask._Diced8._BlitPass._SingleBlit;
			Material setMat = _GrabStage._MaterialValue._SetMask._Diced8._BlitPass._SingleBlit;
			// The composite is written into the grab stage's own _MaskComp, the same render
			// texture that stage's UpdateValues fills.
			RenderTexture getRT = _GrabStage._MaterialValue._SetMask._Diced8._MaskComp;

			if(_GrabStage._MaterialValue._BlendedMask._Mask != null)
			{
				// Setup the blended mask
				DicedUVTarget(_GrabStage._MaterialValue._BlendedMask._MaskTarget, 2);

				setMat.SetTextureOffset("_Mask", uv2_offset);
				setMat.SetTextureScale("_Mask", uv2_tiling);

				tempRT = RenderTexture.GetTemporary(1024*2, 512*2, 0, RenderTextureFormat.ARGB32);				

				// Create a render texture out of the blended mask
				_GrabStage._MaterialValue._BlendedMask._Diced8._BlitPass.BlitPassRT(_GrabStage._MaterialValue._BlendedMask._Mask, tempRT, setMat);

				// Setup the final mask
				DicedUVTarget(_GrabStage._MaterialValue._SetMask._MaskTarget, 1);

				blendMat.SetTextureOffset("_Mask", uv1_offset);
				blendMat.SetTextureScale("_Mask", uv1_tiling);

				blendMat.SetTexture("_BlendedMask", tempRT);
				

				// Set up the final rendertexture
				_GrabStage._MaterialValue._SetMask._Diced8._BlitPass.BlitPassRT(_GrabStage._MaterialValue._SetMask._Mask,  getRT, blendMat);

				RenderTexture.ReleaseTemporary(tempRT);
			}
			else
			{
				// Setup the final mask
				DicedUVTarget(_GrabStage._MaterialValue._SetMask._MaskTarget, 1);

				setMat.SetTextureOffset("_Mask", uv1_offset);
				setMat.SetTextureScale("_Mask", uv1_tiling);

				_GrabStage._MaterialValue._SetMask._Diced8._BlitPass.BlitPassRT(_GrabStage._MaterialValue._SetMask._Mask, getRT, setMat);
			}

			_BaseMat.SetTextureOffset("_DynamicMask", new Vector2(0,0));
			_BaseMat.SetTextureScale("_DynamicMask", new Vector2(1,1));

			_MetallicMat.SetTextureOffset("_DynamicMask", new Vector2(0,0));
			_MetallicMat.SetTextureScale("_DynamicMask", new Vector2(1,1));

			_BaseMat.SetVector("_DmChannel", _GrabChannel);			
			_BaseMat.SetTexture("_DynamicMask", getRT);

			_MetallicMat.SetVector("_DmChannel", _GrabChannel);
			_MetallicMat.SetTexture("_DynamicMask", getRT);
		}
		else if(_GrabStage._MaterialValue._SetMask._SetMaskType == _SetMask._MaskType.Single) 
		{
			uv1_offset = new Vector2(0,0);
			uv1_tiling = new Vector2(1,1);

			_BaseMat.SetTextureOffset("_DynamicMask", uv1_offset);
			_BaseMat.SetTextureScale("_DynamicMask", uv1_tiling);

			_MetallicMat.SetTextureOffset("_DynamicMask", uv1_offset);
			_MetallicMat.SetTextureScale("_DynamicMask", uv1_tiling);

			_BaseMat.SetVector("_DmChannel", _GrabChannel);
			_MetallicMat.SetVector("_DmChannel", _GrabChannel);

			_BaseMat.SetTexture("_DynamicMask", _GrabStage._MaterialValue._SetMask._Mask);
			_MetallicMat.SetTexture("_DynamicMask", _GrabStage._MaterialValue._SetMask._Mask);
		}

		_BaseMat.SetColor("_ColorG", _ColorData.Channel_2);
		_BaseMat.SetColor("_ColorB", _ColorData.Channel_3);
		_BaseMat.SetColor("_ColorA", _ColorData.Channel_4);
		
		_MetallicMat.SetColor("_ColorR", _ColorData.Channel_1);
		_MetallicMat.SetColor("_ColorG", _ColorData.Channel_2);
		_MetallicMat.SetColor("_ColorB", _ColorData.Channel_3);
		_MetallicMat.SetColor("_ColorA", _ColorData.Channel_4);

		_MetallicMat.SetFloat("_Smoothness1", _SmoothnessValue.x);
		_MetallicMat.SetFloat("_Smoothness2", _SmoothnessValue.y);
		_MetallicMat.SetFloat("_Smoothness3", _SmoothnessValue.z);
		_MetallicMat.SetFloat("_Smoothness4", _SmoothnessValue.w);

		_MetallicMat.SetFloat("_Metallic1", _MetallicValue.x);
		_MetallicMat.SetFloat("_Metallic2", _MetallicValue.y);
		_MetallicMat.SetFloat("_Metallic3", _MetallicValue.z);
		_MetallicMat.SetFloat("_Metallic4", _MetallicValue.w);

		// These detail values differ from those in UpdateValues: Glitter has scale 1 and
		// smoothness 10, and Shimmer has scale 5 and power 5. When this method is called from
		// UpdateValues, they are replaced by that method's own values.
		if(_Iridescence._EyeshadowType == Iridescence._IridescenceType.Matte || _Iridescence._DetailMap == null)
		{
			_MetallicMat.SetTexture("_Detail", null);
			_MetallicMat.SetTextureScale("_Detail", new Vector2(1,1));
  			_MetallicMat.SetFloat("_DetailPower", 0f);
			_MetallicMat.SetFloat("_DetailSmoothness", 0f);
		}
		else if(_Iridescence._EyeshadowType == Iridescence._IridescenceType.Glitter && _Iridescence._DetailMap != null)
		{
			_MetallicMat.SetTexture("_Detail", _Iridescence._DetailMap);
			_MetallicMat.SetTextureScale("_Detail", new Vector2(1,1));
			_MetallicMat.SetFloat("_DetailPower", 10f);
			_MetallicMat.SetFloat("_DetailSmoothness", 10);
		}
		else if(_Iridescence._EyeshadowType == Iridescence._IridescenceType.Shimmer && _Iridescence._DetailMap != null)
		{
			_MetallicMat.SetTexture("_Detail", _Iridescence._DetailMap);
			_MetallicMat.SetTextureScale("_Detail", new Vector2(5,5));
			_MetallicMat.SetFloat("_DetailPower", 5f);
			_MetallicMat.SetFloat("_DetailSmoothness", 0.5f);
		}

		_MetallicMat.SetTextureOffset("_RevealMask", _BaseMat.GetTextureOffset("_RevealMask"));
		_MetallicMat.SetTextureScale("_RevealMask", _BaseMat.GetTextureScale("_RevealMask"));

	}
	/// <summary>
	/// Sets the 0.5 scale and the cell offset for UV pair 1 or pair 2; any other targetUV changes
	/// nothing. In x, the columns step by 0.25 from -0.1067 to 0.6433, and y is 0.5 for top cells
	/// and 0 for bottom cells. For example, TopMiddleRight on pair 2 gives scale (0.5, 0.5) and
	/// offset (0.3933, 0.5).
	/// </summary>
	public void DicedUVTarget (_SetMask._QuadMask maskTarget, int targetUV)
	{
		if(targetUV == 1) {uv1_tiling = new Vector2(0.5f,0.5f);}
		if(targetUV == 2) {uv2_tiling = new Vector2(0.5f,0.5f);}

		if(maskTarget == _SetMask._QuadMask.TopLeft) {if(targetUV == 1) {uv1_offset = new Vector2(-0.1067f,0.5f);} if(targetUV == 2) {uv2_offset = new Vector2(-0.1067f,0.5f);}}
		else if (maskTarget == _SetMask._QuadMask.TopRight) {if(targetUV == 1) {uv1_offset = new Vector2(0.6433f,.5f);} if(targetUV == 2) {uv2_offset = new Vector2(0.6433f,.5f);}}
		else if (maskTarget == _SetMask._QuadMask.TopMiddleLeft) {if(targetUV == 1) {uv1_offset = new Vector2(0.1433f,.5f);} if(targetUV == 2) {uv2_offset = new Vector2(0.1433f,.5f);}}
		else if (maskTarget == _SetMask._QuadMask.TopMiddleRight) {if(targetUV == 1) {uv1_offset = new Vector2(0.3933f,.5f);} if(targetUV == 2) {uv2_offset = new Vector2(0.3933f,.5f);}}

		else if (maskTarget == _SetMask._QuadMask.BottomLeft) {if(targetUV == 1) {uv1_offset = new Vector2(-0.1067f,0);} if(targetUV == 2) {uv2_offset = new Vector2(-0.1067f,0);}}
		else if (maskTarget == _SetMask._QuadMask.BottomMiddleLeft) {if(targetUV == 1) {uv1_offset = new Vector2(0.1433f,0);} if(targetUV == 2) {uv2_offset = new Vector2(0.1433f,0);}}
		else if (maskTarget == _SetMask._QuadMask.BottomMiddleRight) {if(targetUV == 1) {uv1_offset = new Vector2(0.3933f,0);} if(targetUV == 2) {uv2_offset = new Vector2(0.3933f,0f);}}
		else if (maskTarget == _SetMask._QuadMask.BottomRight) {if(targetUV == 1) {uv1_offset = new Vector2(0.6433f,0);} if(targetUV == 2) {uv2_offset = new Vector2(0.6433f,0);}}
	}
}
