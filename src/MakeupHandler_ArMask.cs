using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steps a makeup look through all its stages, then builds an AR alpha texture from chosen stages.
/// EnableAR stops any earlier run, resets the mannequin and starts CycleStages. That coroutine
/// advances a stage every 0.1 s up to the last one, then RunAlpha copies the render texture of
/// stage _LastStage into _RTex and starts CreateAlpha. CreateAlpha visits every stage at 0.25 s
/// intervals, blits the matching ones into _ARTex, then calls the stored callback and resets the
/// mannequin.
/// </summary>
public class MakeupHandler_ArMask : MonoBehaviour {

    [Header("Makeup Handler")]
    public MakeupHandler _MakeupHandler;
    public Texture2D _BlackTx;

    [Space(5)]
    [Header("Blit Materials")]
    public Material _BaseMat;
    public Material _ArAlphaBlit;
    [Space(5)]
    [Header("Render Textures")]
    public RenderTexture _RTex;
    public RenderTexture _ARTex;

    [Space(5)]
    [Header("Target Stage")]
    public string[] _TargetList;

    [HideInInspector]
    public int _LastStage;

    private System.Action _callback;

    private IEnumerator _cycleStages;
    private IEnumerator _createAlpha;


    public void EnableAR(System.Action callback)
    {


        // Both coroutines are stopped first, so a second call cannot leave two runs driving the
        // same stages.
        if(_cycleStages != null)
        {
            StopCoroutine(_cycleStages);
        }
        if (_createAlpha != null)
        {
            StopCoroutine(_createAlpha);
        }
        
        ResetMannequin();


        _callback = callback;

        _cycleStages = CycleStages();
        StartCoroutine(_cycleStages);
    }


    IEnumerator CycleStages()
    {
        // The loop stops once _StageNumber reaches the last valid index. With 10 stages it
        // advances until the stage number is 9.
        int lastStageIndex = _MakeupHandler._LookData._StageData.Length - 1;

        while (_MakeupHandler._StageNumber < lastStageIndex)
        {
            yield return new WaitForSeconds(0.1f);
            _MakeupHandler.NextStage();
        }

        RunAlpha();
    }

    void RunAlpha()
    {
        // The source is the stage at _LastStage, not the final stage.
        RenderTexture input = _MakeupHandler._LookData._StageData[_LastStage]._BaseRT;
        _MakeupHandler._BlitPass.BlitPassRT(input, _RTex,_MakeupHandler._BlitPass._SingleBlit);

        // _ARTex is cleared and released before CreateAlpha writes into it again.
        _ARTex.DiscardContents();
        _ARTex.Release();

        _createAlpha = CreateAlpha(_MakeupHandler._LookData._StageData.Length - 1);
        StartCoroutine(_createAlpha);

        // The base material shows the copied stage texture while the alpha pass runs.
        _BaseMat.SetTexture("_MainTex", _RTex);
       
    }

    /// <summary>
    /// lastStageIndex is the last valid index, so the loop includes it.
    /// </summary>
    IEnumerator CreateAlpha(int lastStageIndex)
    {
        int stagenum = 0;

        // Each stage takes 0.25 s, so 20 stages take about 5 s before the callback runs.
        while (stagenum <= lastStageIndex)
        {
            bool allowAlpha = false;

            var stage = _MakeupHandler._LookData._StageData[stagenum];

            // A stage passes when its texture differs from the following stage's, and the last stage
            // has none following; stage 23 always passes this test regardless of the skip flags.
            if ((stage._SkipStage == false && stage.skipRT == false && (stagenum == lastStageIndex || stage._BaseRT != _MakeupHandler._LookData._StageData[stagenum + 1]._BaseRT)) || stagenum == 23)
            {
                // With an empty _TargetList no stage is allowed, so nothing is blitted into
                // _ARTex.
                if (_TargetList.Length != 0)
                {
                    for (int i = 0; i <= _TargetList.Length - 1; i++)
                    {
                        // This is a substring match, so a target of "Eye" matches any StageID
                        // containing it.
                        if (_MakeupHandler._LookData._StageData[stagenum].StageID.Contains(_TargetList[i]))
                        {
                            allowAlpha = true;
                            break;
                        }
                    }
                }

                if (allowAlpha == true)
                {
                    RenderTexture input = _MakeupHandler._LookData._StageData[stagenum]._BaseRT;

                    // Stages 0 and 1 blit the black texture instead of their own render texture.
                    if (stagenum <= 1)
                    {
                        Graphics.Blit(_BlackTx, _ARTex, _ArAlphaBlit);
                    }
                    else
                    {
                        Graphics.Blit(input, _ARTex, _ArAlphaBlit);
                    }
                }
            }

            yield return new WaitForSeconds(0.25f);
            stagenum = stagenum + 1;
        }

        // The callback runs before the reset, so it still sees the final stage state.
        _callback();
        ResetMannequin();
    }


    /// <summary>
    /// This sets the stage back to 0 and calls Setup(false) on the handler.
    /// </summary>
    public void ResetMannequin()
    {
        _MakeupHandler._StageNumber = 0;
        _MakeupHandler.Setup(false);
    }



}
