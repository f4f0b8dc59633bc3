/*
 * Builds a look's colour and alpha masks on the GPU by running each stage of an ArLookData through
 * two blit materials into two persistent render textures. A public Build call picks the look and
 * may retarget the mask cell of its first two stages from face and nose IDs. _runGenerate then
 * resets the state and starts the _generateMask coroutine. The coroutine relies on each stage's
 * MaskLayer setting _Ready while the stage loads its colours, and it calls the optional callback
 * once every stage has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the AR look for initial setting of colors and alphas.
/// Utilises Graphics.Blit to blit material onto render textures.
/// This makes the color masks and alpha masks.
/// </summary>
public class ArLookHandler : MonoBehaviour
{
    /// <summary>
    /// BuildARMask uses this look; the next three fields serve the contour, high-low contour and
    /// blusher builds.
    /// </summary>
    public ArLookData _ArLookData;
    public ArLookData _ContourLookData;
    public ArLookData _ContourHighLowLookData;
    public ArLookData _BlusherLookData;

    /// <summary>
    /// _generateMask blits index 0 into the colour target and index 1 into the alpha target, so two
    /// entries are required.
    /// </summary>
    [Header("Two base textures used for initial steps (should be skin tone and black)")]
    public Texture2D[] _BaseTx;

    [Header("Blit Properties")]
    public Material _BlitMatColor;
    public Material _BlitMatAlpha;
    public RenderTexture _ColorRtx;
    public RenderTexture _AlphaRtx;
    public Material _SingleBlit;
    public Texture2D _Blank;
    
    private Vector4 _Channels;

    /// <summary>
    /// Holds the stage being processed. It is a field, so _runGenerate resets it to 0 for each new
    /// build.
    /// </summary>
    private int _index;
    private Action _callback;
    /// <summary>
    /// Keeps the running coroutine so that a new build can stop the previous one before both write
    /// to the same render textures.
    /// </summary>
    private IEnumerator _coroutine;
    private ArLookData _currentLook;


    public void TestAR()
    {
        BuildARMask(null);
    }
    public void TestContour()
    {
        BuildContourMask(null, StringIDs.ID_FACE_OVAL, StringIDs.ID_NOSE_THIN);
    }

    public void BuildARMask(Action onComplete)
    {
        _currentLook = _ArLookData;
        _runGenerate(onComplete);
    }

    public void BuildContourMask(Action onComplete, string faceID, string noseID)
    {
        _currentLook = _ContourLookData;
        // The look must be assigned before these calls because they edit the chosen look's stage
        // assets. A contour look needs at least two stages.
        _setContourFace(faceID);
        _setContourNose(noseID);
        _runGenerate(onComplete);
    }

    public void BuildHighLowContourMask(Action onComplete, string faceID, string noseID)
    {
        _currentLook = _ContourHighLowLookData;
        _setContourFace(faceID);
        _setContourNose(noseID);
        _runGenerate(onComplete);
    }

    public void BuildBlusherMask(Action onComplete, FeatureDataItem Face)
    {
        _currentLook = _BlusherLookData;
        _setContourFace(Face.FeatureID);
        _runGenerate(onComplete);
    }
    
    private void _runGenerate(Action onComplete)
    {
        _index = 0;

        if (FaceTracker.Instance != null)
        {
            // Without a FaceTracker instance the mapping is skipped and generation still runs.
            FaceTracker.Instance.SetTexCoordinates(_currentLook.TextureCoordsMapping);
        }

        _callback = onComplete;
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }
        // Releasing frees the GPU memory; Unity recreates a released render texture when it is
        // next used, and the first stage then clears it.
        _ColorRtx.DiscardContents();
        _ColorRtx.Release();
        _AlphaRtx.DiscardContents();
        _AlphaRtx.Release();
        _coroutine = _generateMask();
        StartCoroutine(_coroutine);
    }

    private IEnumerator _generateMask()
    {
        while (_index < _currentLook._ArStageData.Length)
        {
            // _Ready is cleared before SetColour so that it reflects only this stage's
            // MaskLayer.UpdateArLook, which sets it at its end.
            _currentLook._ArStageData[_index]._Mask._Ready = false;
            _currentLook._ArStageData[_index].SetColour(_BlitMatColor, _BlitMatAlpha);

            // Stage 0 seeds both targets from the base textures with _Index 0. Later stages render
            // on top with _Index 1. A stage whose _Ready is false is skipped, but _index still
            // advances.
            if (_index == 0 && _currentLook._ArStageData[_index]._Mask._Ready)
            {
                //Need a black base for the first stage only.
                _BlitMatColor.SetFloat("_Index", 0);
                _BlitMatAlpha.SetFloat("_Index", 0);
                RenderTexture.active = _ColorRtx;
                // The colour target is cleared in depth and colour and the alpha target in colour
                // only; both end up opaque black.
                GL.Clear(true, true, new Vector4(0, 0, 0, 1));
                yield return new WaitForEndOfFrame();
                RenderTexture.active = _AlphaRtx;
                GL.Clear(false, true, new Vector4(0, 0, 0, 1));
                yield return new WaitForEndOfFrame();
                Graphics.Blit(_BaseTx[0], _ColorRtx, _BlitMatColor);
                Graphics.Blit(_BaseTx[1], _AlphaRtx, _BlitMatAlpha);
                _currentLook._ArStageData[_index]._Mask._Ready = false; //Without this the main if can run twice.
                yield return new WaitForSeconds(0.25f);
            }
            else if (_index > 0 && _currentLook._ArStageData[_index]._Mask._Ready)
            {
                yield return new WaitForSeconds(0.25f);

                // Once stage 1 sets _Index to 1, it stays at 1 for the rest of the build.
                if (_BlitMatAlpha.GetFloat("_Index") != 1)
                {
                    _BlitMatAlpha.SetFloat("_Index", 1);
                }

                if (_BlitMatColor.GetFloat("_Index") != 1)
                {
                    _BlitMatColor.SetFloat("_Index", 1);
                }
                
                // Each stage gets two temporary 1024x512 ARGB32 targets to hold the materials'
                // output for the accumulated colour and alpha masks. Both are destroyed at the end
                // of this branch.
                RenderTexture rt1 = new RenderTexture(1024, 512, 0, RenderTextureFormat.ARGB32);
                RenderTexture rt2 = new RenderTexture(1024, 512, 0, RenderTextureFormat.ARGB32);
                rt1.Create();
                rt2.Create();

                RenderTexture.active = rt1;
                GL.Clear(true, true, new Vector4(0, 0, 0, 1));

                RenderTexture.active = rt2;
                GL.Clear(true, true, new Vector4(0, 0, 0, 1));

                yield return new WaitForEndOfFrame();
                if (rt1.IsCreated())
                {
                    // Renders the accumulated colour mask through the colour material, which
                    // carries this stage's colours and mask, into rt1. rt2 gets the alpha
                    // equivalent next.
                    Graphics.Blit(_ColorRtx, rt1, _BlitMatColor);
                }

                yield return new WaitForEndOfFrame();
                if (rt2.IsCreated())
                {
                    Graphics.Blit(_AlphaRtx, rt2, _BlitMatAlpha);
                }

                yield return new WaitForEndOfFrame();
                // _SingleBlit takes the current alpha target as _BlendedInput and the stage result
                // as _Blending. Its output replaces _ColorRtx, and the same material with rt2 then
                // writes _AlphaRtx, so each stage builds on the earlier ones.
                _SingleBlit.SetTexture("_BlendedInput", _AlphaRtx);
                _SingleBlit.SetTexture("_Blending", rt1);
                Graphics.Blit(_Blank, _ColorRtx, _SingleBlit);
                yield return new WaitForEndOfFrame();
                _SingleBlit.SetTexture("_Blending", rt2);
                Graphics.Blit(rt2, _AlphaRtx, _SingleBlit);
                yield return new WaitForEndOfFrame();
                DestroyImmediate(rt1);
                DestroyImmediate(rt2);
                _currentLook._ArStageData[_index]._Mask._Ready = false; //Without this the main if can run twice.
            }

            _index++;
        }

        // Runs once after the last stage. A coroutine stopped by a newer build never reaches this
        // point.
        if (_callback != null)
        {
            _callback();
        }
    }

    /// <summary>
    /// Maps a face-shape ID to the mask cell of stage 0 in the current look. An unmatched ID leaves
    /// the previous target, which persists on the stage asset.
    /// </summary>
    private void _setContourFace(string faceID)
    {
        switch (faceID)
        {
            case StringIDs.ID_FACE_DIAMOND:
                _currentLook._ArStageData[0]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.TopLeft;
                break;
            case StringIDs.ID_FACE_HEART:
                _currentLook._ArStageData[0]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.TopMiddleLeft;
                break;
            case StringIDs.ID_FACE_OBLONG:
                _currentLook._ArStageData[0]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.TopMiddleRight;
                break;
            case StringIDs.ID_FACE_OVAL:
                _currentLook._ArStageData[0]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.TopRight;
                break;
            case StringIDs.ID_FACE_ROUND:
                _currentLook._ArStageData[0]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.BottomLeft;
                break;
            case StringIDs.ID_FACE_SQUARE:
                _currentLook._ArStageData[0]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.BottomMiddleLeft;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// This is the same kind of mapping for nose IDs, applied to stage 1.
    /// </summary>
    private void _setContourNose(string noseID)
    {
        switch (noseID)
        {
            case StringIDs.ID_NOSE_HAWK:
                _currentLook._ArStageData[1]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.TopLeft;
                break;
            case StringIDs.ID_NOSE_LARGE:
                _currentLook._ArStageData[1]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.TopMiddleLeft;
                break;
            case StringIDs.ID_NOSE_LONG:
                _currentLook._ArStageData[1]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.TopMiddleRight;
                break;
            case StringIDs.ID_NOSE_SNUB:
                _currentLook._ArStageData[1]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.TopRight;
                break;
            case StringIDs.ID_NOSE_THIN:
                _currentLook._ArStageData[1]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.BottomLeft;
                break;
            case StringIDs.ID_NOSE_WIDE:
                _currentLook._ArStageData[1]._Mask._SetMask._MaskTarget = _SetMask._QuadMask.BottomMiddleLeft;
                break;
            default:
                break;
        }
    }
}
