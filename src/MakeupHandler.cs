/*
 * Drives a staged makeup look on a mannequin: each entry of _LookData._StageData is a stage with
 * steps, and moving between stages rebuilds render textures that the mannequin's material then
 * shows. Setup resets the mannequin material to its default textures, applies eye, eyebrow, skin
 * and age settings, records where the false-lash, mascara and eyebrow-fill stages sit, and builds
 * the current stage. NextStage, PrevStage, InitStage and SetStageStep change _StageNumber and
 * _StepNum and then call InitiateStage. InitiateStage updates eyelashes, blink, morphs, masks and
 * the title, then starts CreateStage. CreateStage blits earlier stages' render textures through
 * stage materials into the reveal textures and the stage's own textures over several frames. All
 * of these share the stage and step indices and the _SkipToStageRef and _JumpToStageRef
 * references, and change them as they run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RogoDigital;
using System;

public class MakeupHandler : MonoBehaviour {

    [Header("Current Look")]
    public string _LookName;
    /// <summary>
    /// Index into _LookData._StageData of the stage being shown. Every stage method reads it, and
    /// CreateStage advances it by one for a dualPass stage.
    /// </summary>
    public int _StageNumber;
    public Text StageText;
    /// <summary>
    /// Index into the current stage's _Step array. InitiateStage sets it back to 0, and NextStep
    /// and PrevStep read it without changing it.
    /// </summary>
    public int _StepNum;

    [Header("Layers")]
    public LookData _LookData;

    [Space(10)]
    public SkinnedMeshRenderer _MannequinMesh;
    public EyeController _EyeController;

    [Header("Render Texture Change")]
    public Material _MannequinBaseMat;
    public Material _BaseMat;
    public Texture2D _DefaultBase;
    public Texture2D _DefaultMet;
    public Texture2D _DefaultNorm;
    public BlitPass _BlitPass;

    [Header("Hair")]
    public HairColor _HairColor;

    [Header("Eyebrows")]
    public Eyebrows _Eyebrows;
    public EyebrowColorData _EyebrowColour;

    [Header("Eyelashes")]
    public Material _FalseEyelashesMat;
    public Material _EyelashesTopMat;
    public Material _EyelashesBottomMat;
    /// <summary>
    /// These three hold the last stage index whose name contains FalseLashes, Mascara or
    /// EyebrowFill, found in Setup. With no match they stay 0, so CheckOtherMeshes then looks at
    /// stage 0.
    /// </summary>
    int _ElIndexTarget;
    int _MascaraIndexTarget;
    int _EbFillIndexTarget;

    [Header("Eyes")]
    public EyeColour _EyeColour;

    [Header("Skin Tone")]
    public Color[] _SkinTones;
    public SkinTone _SkinTone;

    [Header("Aging")]
    public float _Age;

    public RevealHandler _RevealHandler;

    /// <summary>
    /// Written only by CreateStage: _NameCheck holds the built stage's base render texture name,
    /// and _JumpToStageRef holds the earlier stage used as blit source.
    /// </summary>
    string _NameCheck;
    int _JumpToStageRef;
    /// <summary>
    /// Nearest earlier stage that is not skipped. It is computed at the end of InitiateStage and
    /// read by the next InitiateStage and by CreateStage, which may lower it further.
    /// </summary>
    int _SkipToStageRef;

    /// <summary>
    /// Lets Setup be called before Start without Start running it a second time.
    /// </summary>
    bool _setupCalled = false;
    /// <summary>
    /// The pending delayed animation start from SetStageStep, kept so a later call can stop it
    /// before starting another.
    /// </summary>
    IEnumerator _coroutine;

    // Use this for initialization
    void Start() {
        if (!_setupCalled) Setup(true);
    }

    /// <summary>
    /// With setupColours false the current eye and eyebrow settings are kept, and everything else
    /// is reset either way. The stage index scan must come before InitiateStage, because
    /// CheckOtherMeshes reads the three targets it sets.
    /// </summary>
    public void Setup(bool setupColours) {
        //Base Start
        _MannequinBaseMat.SetTexture("_Reveal", null);
        _MannequinBaseMat.SetFloat("_RevealFade", 0);

        _MannequinBaseMat.SetTexture("_MainTex", _DefaultBase);
        _MannequinBaseMat.SetTexture("_Metallic", _DefaultMet);
        _MannequinBaseMat.SetTexture("_NormalMap", _DefaultNorm);

        if (setupColours) {
            _EyeColour.SetEyeColour(EyeColour._EyeTypes.Amber);
            _Eyebrows.SetEyebrowShape();
            _Eyebrows.SetEyebrowColour(Eyebrows._EyebrowColours.ChestnutBrown);
        }

        SkinColour();
        ChangeAge();

        // A later name match overwrites an earlier one, so with two FalseLashes stages the higher
        // index wins.
        for (int i = 0; i < _LookData._StageData.Length; i++) {
            if (_LookData._StageData[i].name.Contains("FalseLashes")) {
                _ElIndexTarget = i;
            }
            if (_LookData._StageData[i].name.Contains("Mascara")) {
                _MascaraIndexTarget = i;
            }
            if (_LookData._StageData[i].name.Contains("EyebrowFill")) {
                _EbFillIndexTarget = i;
            }
        }

        InitiateStage();

        _setupCalled = true;
    }

    public void SkinColour() {

        // Each tone writes the same colour into stage 0's base material as _SkinColor and into
        // _BaseMat as _Color. It also sets a fixed _ColorFine of 0, 0.11, 0.21 or 0.32. A tone
        // with no branch here changes nothing.
        if (_SkinTone == SkinTone.Light) {
            _LookData._StageData[0]._MaterialValue._BaseMat.SetVector("_SkinColor", _SkinTones[0]);
            _BaseMat.SetVector("_Color", _SkinTones[0]);
            _BaseMat.SetFloat("_ColorFine", 0f);
        }

        if (_SkinTone == SkinTone.White) {
            _LookData._StageData[0]._MaterialValue._BaseMat.SetVector("_SkinColor", _SkinTones[1]);
            _BaseMat.SetVector("_Color", _SkinTones[1]);
            _BaseMat.SetFloat("_ColorFine", 0.11f);
        }

        if (_SkinTone == SkinTone.Medium) {
            _LookData._StageData[0]._MaterialValue._BaseMat.SetVector("_SkinColor", _SkinTones[2]);
            _BaseMat.SetVector("_Color", _SkinTones[2]);
            _BaseMat.SetFloat("_ColorFine", 0.21f);
        }

        if (_SkinTone == SkinTone.Olive) {
            _LookData._StageData[0]._MaterialValue._BaseMat.SetVector("_SkinColor", _SkinTones[3]);
            _BaseMat.SetVector("_Color", _SkinTones[3]);
            _BaseMat.SetFloat("_ColorFine", 0.32f);
        }
    }

    /// <summary>
    /// Writes the same _Age to both materials, so set _Age first and then call this.
    /// </summary>
    public void ChangeAge() {
        _MannequinBaseMat.SetFloat("_OldStrength", _Age);
        _BaseMat.SetFloat("_OldStrength", _Age);
    }

    /// <summary>
    /// Stops the running animation and hands the current stage's current step to the handler's
    /// ResetAnimation.
    /// </summary>
    public void ResetAnimation() {
        _RevealHandler.StopAnimation();
        _RevealHandler.ResetAnimation(_LookData._StageData[_StageNumber]._Step[_StepNum]);
    }

    /// <summary>
    /// Finds the stage by StageID and the step by StepID with a linear search, using the first
    /// match of each. Only a stage change rebuilds the stage, and InitiateStage applies step j's
    /// blink and morphs before it sets _StepNum back to 0. If no IDs match, the only effect is the
    /// stopped animation. With RunAnimation false the step is shown at once through InitAnimation
    /// instead of being played.
    /// </summary>
    public void SetStageStep(string stageID, string StepID, bool RunAnimation = true) {
        _RevealHandler.StopAnimation();

        for (int i = 0; i < _LookData._StageData.Length; i++) {
            if (stageID == _LookData._StageData[i].StageID) {
                for (int j = 0; j < _LookData._StageData[i]._Step.Length; j++) {
                    if (StepID == _LookData._StageData[i]._Step[j].StepID) {
                        _StepNum = j;
                        if (_StageNumber != i) {
                            _StageNumber = i;
                            InitiateStage();
                        }

                        // Cancels an earlier delayed start, so two quick calls do not both start
                        // animations.
                        if (_coroutine != null) StopCoroutine(_coroutine);
                        if (RunAnimation) {
                            _coroutine = _runAnimation(_LookData._StageData[i]._Step[j]);
                            StartCoroutine(_coroutine);
                        } else {
                            _RevealHandler.InitAnimation(_LookData._StageData[i]._Step[j]);
                        }

                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the step's animation 0.1 s after the call.
    /// </summary>
    IEnumerator _runAnimation(Step step) {
        yield return new WaitForSeconds(0.1f);
        _RevealHandler.StartAnimation(step);
    }

    /// <summary>
    /// These two swap _BaseMat's _Reveal between the handler's _White and _Black textures, and
    /// leave the mannequin material's _Reveal as it is.
    /// </summary>
    public void ShowRevealFull() {
        _BaseMat.SetTexture("_Reveal", _RevealHandler._White);
    }

    public void HideRevealFull() {
        _BaseMat.SetTexture("_Reveal", _RevealHandler._Black);
    }

    /// <summary>
    /// Builds stages in order up to stageIndex, 0.1 s apart, then runs callback. It starts at the
    /// lower of the current stage and stageIndex: going from stage 2 to 5 builds 2, 3, 4 and 5, and
    /// going from stage 6 to 3 builds only 3. Skipped stages are not built but still become
    /// _StageNumber, so a skipped stageIndex leaves _StageNumber on it unbuilt. The callback runs
    /// even when nothing was built.
    /// </summary>
    public IEnumerator InitStage(int stageIndex, Action callback = null) {
        _StageNumber = (_StageNumber <= stageIndex) ? _StageNumber : stageIndex;

        for (int i = _StageNumber; i <= stageIndex; i++) {
            _StepNum = 0;
            _StageNumber = i;
            if (!_LookData._StageData[i]._SkipStage) {
                InitiateStage();
                yield return new WaitForSeconds(0.1f);
            }
        }

        if (callback != null) callback();
    }

    /// <summary>
    /// Forwards a time value to the reveal handler's UpdateAnimation.
    /// </summary>
    public void UpdateAnimation(float time) {
        _RevealHandler.UpdateAnimation(time);
    }

    /// <summary>
    /// A non-empty _TypeToGrab names another stage: the first stage whose name contains it becomes
    /// _GrabStage and supplies the dynamic mask. If no stage matches, nothing changes. An empty
    /// _TypeToGrab clears _DynamicMask on both the base and metallic materials.
    /// </summary>
    public void GrabStage() {
        string typeToGrab = _LookData._StageData[_StageNumber]._MaterialValue._TypeToGrab;

        if (typeToGrab != string.Empty) {
            foreach (StageData sd in _LookData._StageData) {
                if (sd.name.Contains(typeToGrab)) {
                    _LookData._StageData[_StageNumber]._MaterialValue._GrabStage = sd;
                    _LookData._StageData[_StageNumber]._MaterialValue.GrabDynamicMask(_LookData._StageData[_StageNumber]._Iridescence);
                    break;
                }
            }
        } else {
            _LookData._StageData[_StageNumber]._MaterialValue._BaseMat.SetTexture("_DynamicMask", null);
            _LookData._StageData[_StageNumber]._MaterialValue._MetallicMat.SetTexture("_DynamicMask", null);
        }
    }

    /// <summary>
    /// On the last stage this does nothing. A skipped stage is passed over by calling this method
    /// again, which builds the stage it reaches, so a run of skipped stages is crossed one stage
    /// per call and a skipped last stage is never built.
    /// </summary>
    public void NextStage() {
        if (_StageNumber < _LookData._StageData.Length - 1) {
            _StepNum = 0;
            _StageNumber = _StageNumber + 1;
            if (_LookData._StageData[_StageNumber]._SkipStage) {
                NextStage();
                return;
            }
            // The old animation is stopped before rebuilding, and the new stage always starts from
            // step 0.
            _RevealHandler.StopAnimation();
            InitiateStage();
            _RevealHandler.StartAnimation(_LookData._StageData[_StageNumber]._Step[0]);
        }
    }
    /// <summary>
    /// Going back is blocked when the previous stage is dualPass, because building a dualPass stage
    /// always moves straight on to the stage after it. Skipped stages are passed over by calling
    /// this method again, which builds the stage it reaches; a skipped stage is never built.
    /// </summary>
    public void PrevStage() {
        if (_StageNumber > 0 && _StageNumber > 0 && !_LookData._StageData[_StageNumber - 1].dualPass) {
            _StepNum = 0;
            _StageNumber = _StageNumber - 1;
            if (_LookData._StageData[_StageNumber]._SkipStage) {
                PrevStage();
                return;
            }
            _RevealHandler.StopAnimation();
            InitiateStage();
            _RevealHandler.StartAnimation(_LookData._StageData[_StageNumber]._Step[0]);
        }
    }
    /// <summary>
    /// Applies the state of the step _StepNum already names and does not change _StepNum. It turns
    /// off the previous step's morphs and applies this step's, reverting them after _RevertTime
    /// when asked. Blinking follows the step's _EnableBlink.
    /// </summary>
    public void NextStep() {
        if (_StepNum <= _LookData._StageData[_StageNumber]._Step.Length - 1) {
            // Step 0 has no previous step to undo.
            if (_StepNum > 0) {
                if (_LookData._StageData[_StageNumber]._Step[_StepNum - 1]._SetMorphState._Use) {
                    _LookData._StageData[_StageNumber]._Step[_StepNum - 1]._SetMorphState.DisableAll(_MannequinMesh);
                }
            }
            if (_LookData._StageData[_StageNumber]._Step[_StepNum]._SetMorphState._Use) {
                _LookData._StageData[_StageNumber]._Step[_StepNum]._SetMorphState.UpdateMorphs(_MannequinMesh);
                if (_LookData._StageData[_StageNumber]._Step[_StepNum]._SetMorphState._RevertAfterTime)
                    StartCoroutine(RevertMorphAfterTime(_LookData._StageData[_StageNumber]._Step[_StepNum]._SetMorphState._RevertTime));
            }
            _EyeController.enabled = _LookData._StageData[_StageNumber]._Step[_StepNum]._EnableBlink;
        }
    }
    /// <summary>
    /// Mirror of NextStep for moving back. It undoes the morphs of the step after _StepNum, which
    /// it skips when _StepNum is the last step, then applies _StepNum's morphs and blink.
    /// </summary>
    public void PrevStep() {
        if (_StepNum >= 0) {
            if (_StepNum < _LookData._StageData[_StageNumber]._Step.Length - 1) {
                if (_LookData._StageData[_StageNumber]._Step[_StepNum + 1]._SetMorphState._Use) {
                    _LookData._StageData[_StageNumber]._Step[_StepNum + 1]._SetMorphState.DisableAll(_MannequinMesh);
                }
            }
            if (_LookData._StageData[_StageNumber]._Step[_StepNum]._SetMorphState._Use) {
                _LookData._StageData[_StageNumber]._Step[_StepNum]._SetMorphState.UpdateMorphs(_MannequinMesh);
                if (_LookData._StageData[_StageNumber]._Step[_StepNum]._SetMorphState._RevertAfterTime)
                    StartCoroutine(RevertMorphAfterTime(_LookData._StageData[_StageNumber]._Step[_StepNum]._SetMorphState._RevertTime));
            }
            _EyeController.enabled = _LookData._StageData[_StageNumber]._Step[_StepNum]._EnableBlink;
        }
    }

    /// <summary>
    /// After time seconds, turns off the morphs of whatever stage and step are current at that
    /// moment, which may differ from the step that started the wait.
    /// </summary>
    public IEnumerator RevertMorphAfterTime(float time) {
        yield return new WaitForSeconds(time);

        _LookData._StageData[_StageNumber]._Step[_StepNum]._SetMorphState.DisableAll(_MannequinMesh);

        StopCoroutine("RevertMorphAfterTime");
    }

    /// <summary>
    /// Brings the false eyelashes, mascara and eyebrow fill in line with the current stage. A
    /// target stage counts as done only when it is not skipped and _StageNumber is strictly greater
    /// than its index. A done stage applies its last step's settings; otherwise lashes and mascara
    /// take stage 0 step 0's settings. _Display false forces the eyebrow fill off whatever the
    /// stage.
    /// </summary>
    public void CheckOtherMeshes(bool _Display = true) {
        //False Lashes Check//
        if (!_LookData._StageData[_ElIndexTarget]._SkipStage && _StageNumber > _ElIndexTarget) {
            _FalseELRoutine(_ElIndexTarget, _LookData._StageData[_ElIndexTarget]._Step.Length - 1);
        } else {
            // Stage 0 step 0 only changes anything if its false-eyelash _Use is set; the same
            // holds for mascara below.
            _FalseELRoutine(0, 0);
        }

        //Mascara Check//
        if (!_LookData._StageData[_MascaraIndexTarget]._SkipStage && _StageNumber > _MascaraIndexTarget) {
            _UpdateMascara(_MascaraIndexTarget, _LookData._StageData[_MascaraIndexTarget]._Step.Length - 1);
        } else {
            _UpdateMascara(0, 0);
        }

        //Eyebrow Fill Check//
        int lastStepIndex = _LookData._StageData[_EbFillIndexTarget]._Step.Length - 1;
        for (int i = 0; i < _LookData._StageData[_EbFillIndexTarget]._Step[lastStepIndex]._FadeRamp.Length; i++) {
            Material _FlareMat = _LookData._StageData[_EbFillIndexTarget]._Step[lastStepIndex]._FadeRamp[i]._Mat;
            if (!_LookData._StageData[_EbFillIndexTarget]._SkipStage && _StageNumber > _EbFillIndexTarget  && _Display != false) {
                _FlareMat.SetTexture("_RampTx", _LookData._StageData[_EbFillIndexTarget]._Step[lastStepIndex]._FadeRamp[i]._RampTx);
                _FlareMat.SetFloat("_RevealRamp", _LookData._StageData[_EbFillIndexTarget]._Step[lastStepIndex]._FadeRamp[i]._Max);
                // The ramp's _Fade field is kept equal to the value the material was given.
                _LookData._StageData[_EbFillIndexTarget]._Step[lastStepIndex]._FadeRamp[i]._Fade = _LookData._StageData[_EbFillIndexTarget]._Step[lastStepIndex]._FadeRamp[i]._Max;

                if (_LookData._StageData[_EbFillIndexTarget]._Step[lastStepIndex]._FadeRamp[i]._UseTint) {
                    // Channel_2 of the eyebrow-fill stage colours every ramp in both branches;
                    // _UseTint only picks the property name.
                    _FlareMat.SetColor("_TintColor", _LookData._StageData[_EbFillIndexTarget]._MaterialValue._ColorData.Channel_2);
                } else {
                    _FlareMat.SetColor("_Color", _LookData._StageData[_EbFillIndexTarget]._MaterialValue._ColorData.Channel_2);
                }
            } else {
                _FlareMat.SetTexture("_RampTx", _LookData._StageData[_EbFillIndexTarget]._Step[lastStepIndex]._FadeRamp[i]._RampTx);
                _FlareMat.SetFloat("_RevealRamp", 0f);
                _LookData._StageData[_EbFillIndexTarget]._Step[lastStepIndex]._FadeRamp[i]._Fade = 0f;

                if (_LookData._StageData[_EbFillIndexTarget]._Step[lastStepIndex]._FadeRamp[i]._UseTint) {
                    _FlareMat.SetColor("_TintColor", _LookData._StageData[_EbFillIndexTarget]._MaterialValue._ColorData.Channel_2);
                } else {
                    _FlareMat.SetColor("_Color", _LookData._StageData[_EbFillIndexTarget]._MaterialValue._ColorData.Channel_2);
                }
            }
        }
    }

    /// <summary>
    /// Stage-level morphs are applied before the step's. _StepNum is used for blink and morphs and
    /// only then set to 0. CreateStage runs as a coroutine, so its render texture work finishes
    /// over later frames.
    /// </summary>
    public void InitiateStage() {
        CheckOtherMeshes(true);

        _EyeController.enabled = _LookData._StageData[_StageNumber]._Step[_StepNum]._EnableBlink;
        if (_LookData._StageData[_StageNumber]._SetMorphState._Use) _LookData._StageData[_StageNumber]._SetMorphState.UpdateMorphs(_MannequinMesh);

        if (_StageNumber > 0) {
            // _SkipToStageRef still holds the value from the last build, because it is recomputed
            // only further down. The final step's morphs of that stage are switched off here.
            int lastStepInStageToSkipOver = _LookData._StageData[_SkipToStageRef]._Step.Length;

            if (_LookData._StageData[_SkipToStageRef]._Step[lastStepInStageToSkipOver - 1]._SetMorphState._Use) {
                _LookData._StageData[_SkipToStageRef]._Step[lastStepInStageToSkipOver - 1]._SetMorphState.DisableAll(_MannequinMesh);
            }
        }

        if (_LookData._StageData[_StageNumber]._Step[_StepNum]._SetMorphState._Use) {
            _LookData._StageData[_StageNumber]._Step[_StepNum]._SetMorphState.UpdateMorphs(_MannequinMesh);
        }

        _MannequinBaseMat.SetFloat("_RevealFade", 0f);
        GrabStage();
        _StepNum = 0;

        if (StageText != null) StageText.text = _LookData._StageData[_StageNumber].title;

        // Walks back past skipped stages: building stage 5 with stages 4 and 3 skipped sets
        // _SkipToStageRef to 2.
        if (_StageNumber > 0) {
            _SkipToStageRef = _StageNumber - 1;
            int k = _StageNumber - 1;
            while (_LookData._StageData[k]._SkipStage) {
                k--;
            }
            _SkipToStageRef = k;
        }

        // For a dualPass stage, CreateStage also builds the next stage once this one is done.
        StartCoroutine(CreateStage(_StageNumber, _LookData._StageData[_StageNumber].dualPass));
    }

    /// <summary>
    /// The delayed update starts only when the step's false eyelashes are in use.
    /// </summary>
    public void _FalseELRoutine(int stagenum, int stepnum) {
        if (_LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._Use) {
            StartCoroutine(_UpdateFalseEL(stagenum, stepnum));
        }
    }

    /// <summary>
    /// After the step's _Delay, points the false-eyelash material at one cell of the mask texture.
    /// A scale of (0.25, 0.5) shows a quarter of the width and half the height, so the mask is read
    /// as four columns by two rows, and the offset picks the cell.
    /// </summary>
    public IEnumerator _UpdateFalseEL(int stagenum, int stepnum) {
        yield return new WaitForSeconds(_LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._Delay);

        Vector2 uv_offset = new Vector2(0, 0);
        Vector2 uv_tiling = new Vector2(0.25f, 0.5f);
		//Denote Which Mask type to Use//
		if (_LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._FalseEyelashType == FalseEyelashes._EyelashTarget.TopLeft)
        {
            uv_offset = new Vector2(0, 0.5f);
        }
        else if (_LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._FalseEyelashType == FalseEyelashes._EyelashTarget.TopRight)
        {
            uv_offset = new Vector2(0.75f, 0.5f);
        }
        else if (_LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._FalseEyelashType == FalseEyelashes._EyelashTarget.TopMiddleLeft)
        {
            uv_offset = new Vector2(0.25f, 0.5f);
        }
        else if (_LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._FalseEyelashType == FalseEyelashes._EyelashTarget.TopMiddleRight)
        {
            uv_offset = new Vector2(0.5f, 0.5f);
        }
        else if (_LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._FalseEyelashType == FalseEyelashes._EyelashTarget.BottomLeft)
        {
            uv_offset = new Vector2(0, 0f);
        }
        else if (_LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._FalseEyelashType == FalseEyelashes._EyelashTarget.BottomMiddleLeft)
        {
            uv_offset = new Vector2(0.25f, 0f);
        }
        else if (_LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._FalseEyelashType == FalseEyelashes._EyelashTarget.BottomMiddleRight)
        {
            uv_offset = new Vector2(0.5f, 0f);
        }
        else if (_LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._FalseEyelashType == FalseEyelashes._EyelashTarget.BottomRight)
        {
            uv_offset = new Vector2(0.75f, 0f);
        }

        // _SetChannel is passed on exactly as the step gives it.
        _FalseEyelashesMat.SetVector("_SetChannel", _LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._SetChannel);
        _FalseEyelashesMat.SetTexture("_MainTex", _LookData._StageData[stagenum]._Step[stepnum]._FalseEyelashes._FalseElMask);
        _FalseEyelashesMat.SetTextureOffset("_MainTex", uv_offset);
        _FalseEyelashesMat.SetTextureScale("_MainTex", uv_tiling);

        StopCoroutine("UpdateFalseEL");
    }

    /// <summary>
    /// The delayed update starts only when the step's mascara is in use.
    /// </summary>
    public void _UpdateMascara(int stagenum, int stepnum) {
        if (_LookData._StageData[stagenum]._Step[stepnum]._Mascara._Use) {
            StartCoroutine(_Mascara(stagenum, stepnum));
        }
    }

    /// <summary>
    /// After the step's _Delay, sets the top and bottom lash materials' _Fade to the step's _Top
    /// and _Bottom values.
    /// </summary>
    public IEnumerator _Mascara(int stagenum, int stepnum) {
        yield return new WaitForSeconds(_LookData._StageData[stagenum]._Step[stepnum]._Mascara._Delay);

        _EyelashesTopMat.SetFloat("_Fade", _LookData._StageData[stagenum]._Step[stepnum]._Mascara._Top);
        _EyelashesBottomMat.SetFloat("_Fade", _LookData._StageData[stagenum]._Step[stepnum]._Mascara._Bottom);

        StopCoroutine("_Mascara");
    }

    /// <summary>
    /// Builds the render textures for a stage. stageNumber is the value InitiateStage passed in,
    /// and much of the body reads the field _StageNumber, which matches it at the start. Stage 0
    /// passes the default textures through its own materials. Later stages first refill the reveal
    /// textures from earlier stages, then build their own textures, then point the mannequin at
    /// them. It yields between blit groups, so the result appears over several frames.
    /// </summary>
    public IEnumerator CreateStage(int stageNumber, bool dualPass) {
        int stage = _StageNumber;

        if (_StageNumber > 0) {
            //renderTexture Check//
            while (_LookData._StageData[stage]._BaseRT.name == _LookData._StageData[stageNumber]._BaseRT.name || 
                   (_LookData._StageData[stageNumber]._PrevRTOverride._Active && stage != _LookData._StageData[stageNumber]._PrevRTOverride._JumpToIndex) || 
                    _LookData._StageData[stage].skipRT || 
                    _LookData._StageData[stage]._SkipStage) {
                stage--;
            }

            _NameCheck = _LookData._StageData[_StageNumber]._BaseRT.name;
            _JumpToStageRef = stage;

            // Keeps _SkipToStageRef on a stage that is not skipped.
            while (_LookData._StageData[_SkipToStageRef]._SkipStage) {
                _SkipToStageRef--;
            }

            // _JumpToStageRef starts at stage and moves back while it is skipped or, when
            // _SkipToStageRef is above 0, while it shares _SkipToStageRef's base render texture
            // name.
            while ((_LookData._StageData[_JumpToStageRef]._BaseRT.name == _LookData._StageData[_SkipToStageRef]._BaseRT.name && _SkipToStageRef > 0) ||
                    (_LookData._StageData[_JumpToStageRef]._SkipStage || 
                    (_LookData._StageData[stageNumber]._PrevRTOverride._Active && stage != _LookData._StageData[stageNumber]._PrevRTOverride._JumpToIndex))) {
                _JumpToStageRef--;
            }
        }

        // Refills the reveal textures by passing an earlier stage's textures through the materials
        // of _SkipToStageRef. The branch depends on the stage before this one. With an active
        // _PrevRTOverride, the source is the _JumpToIndex of _SkipToStageRef's override. Otherwise
        // the source is _JumpToStageRef, and if that previous stage is skipRT, stage
        // _StageNumber-2 is copied unchanged.
        if (_StageNumber > 0 && !_LookData._StageData[stageNumber].skipRT) {
            //renderTexture
            if (_LookData._StageData[stageNumber - 1]._PrevRTOverride._Active && !_LookData._StageData[stageNumber - 1]._SkipStage) {
                // UpdateValues and MaterialUpdate load _SkipToStageRef's settings into its
                // materials before they are used as the blit material.
                _RevealHandler._BaseReveal.DiscardContents();
                _LookData._StageData[_SkipToStageRef]._BaseRT.DiscardContents();
                _LookData._StageData[_SkipToStageRef]._MaterialValue.UpdateValues(_LookData._StageData[_SkipToStageRef]._Iridescence);
                MaterialUpdate(_SkipToStageRef);
                _BlitPass.BlitPassRT(_LookData._StageData[_LookData._StageData[_SkipToStageRef]._PrevRTOverride._JumpToIndex]._BaseRT, _RevealHandler._BaseReveal, _LookData._StageData[_SkipToStageRef]._MaterialValue._BaseMat);
                _LookData._StageData[_SkipToStageRef]._MetRT.DiscardContents();
                _BlitPass.BlitPassRT(_LookData._StageData[_LookData._StageData[_SkipToStageRef]._PrevRTOverride._JumpToIndex]._MetRT, _RevealHandler._MetReveal, _LookData._StageData[_SkipToStageRef]._MaterialValue._MetallicMat);
                
                yield return new WaitForEndOfFrame();
            } else if (!_LookData._StageData[stageNumber - 1].skipRT) {
                _RevealHandler._BaseReveal.DiscardContents();
                _LookData._StageData[_SkipToStageRef]._BaseRT.DiscardContents();
                _LookData._StageData[_SkipToStageRef]._MaterialValue.UpdateValues(_LookData._StageData[_SkipToStageRef]._Iridescence);
                MaterialUpdate(_SkipToStageRef);
                _BlitPass.BlitPassRT(_LookData._StageData[_JumpToStageRef]._BaseRT, _RevealHandler._BaseReveal, _LookData._StageData[_SkipToStageRef]._MaterialValue._BaseMat);
                _LookData._StageData[_SkipToStageRef]._MetRT.DiscardContents();
                _BlitPass.BlitPassRT(_LookData._StageData[_JumpToStageRef]._MetRT, _RevealHandler._MetReveal, _LookData._StageData[_SkipToStageRef]._MaterialValue._MetallicMat);
                
                yield return new WaitForEndOfFrame();
            } else {
                // The previous stage is skipRT, so stage _StageNumber-2's textures are copied
                // straight through _SingleBlit, with no stage material.
                _RevealHandler._BaseReveal.DiscardContents();
                _BlitPass.BlitPassRT(_LookData._StageData[_StageNumber - 2]._BaseRT, _RevealHandler._BaseReveal, _BlitPass._SingleBlit);
                _RevealHandler._MetReveal.DiscardContents();
                _BlitPass.BlitPassRT(_LookData._StageData[_StageNumber - 2]._MetRT, _RevealHandler._MetReveal, _BlitPass._SingleBlit);
                
                yield return new WaitForEndOfFrame();
            }
        }

        // Builds the current stage's own textures. A skipRT stage has none and shows the previous
        // stage's instead, further down.
        if (_StageNumber > 0 && !_LookData._StageData[_StageNumber].skipRT) {
            //If we are using the same rendertexture twice for skin use this to grab the texture and not the current one.
            if (_LookData._StageData[_SkipToStageRef]._BaseRT.name == _LookData._StageData[stageNumber]._BaseRT.name) {
                // Both the reveal textures and the current stage's textures are built from
                // _JumpToStageRef's textures, the first through _SkipToStageRef's materials and
                // the second through this stage's materials.
                if (_LookData._StageData[stageNumber]._BaseRT.name == _NameCheck) {
                    _RevealHandler._BaseReveal.DiscardContents();
                    _LookData._StageData[_SkipToStageRef]._BaseRT.DiscardContents();
                    _LookData._StageData[_SkipToStageRef]._MaterialValue.UpdateValues(_LookData._StageData[_SkipToStageRef]._Iridescence);
                    MaterialUpdate(_SkipToStageRef);
                    _BlitPass.BlitPassRT(_LookData._StageData[_JumpToStageRef]._BaseRT, _RevealHandler._BaseReveal, _LookData._StageData[_SkipToStageRef]._MaterialValue._BaseMat);
                    _LookData._StageData[_SkipToStageRef]._MetRT.DiscardContents();
                    _BlitPass.BlitPassRT(_LookData._StageData[_JumpToStageRef]._MetRT, _RevealHandler._MetReveal, _LookData._StageData[_SkipToStageRef]._MaterialValue._MetallicMat);

                    _LookData._StageData[_StageNumber]._BaseRT.DiscardContents();
                    _LookData._StageData[_StageNumber]._MaterialValue.UpdateValues(_LookData._StageData[_StageNumber]._Iridescence);
                    MaterialUpdate(_StageNumber);
                    _BlitPass.BlitPassRT(_LookData._StageData[_JumpToStageRef]._BaseRT, _LookData._StageData[_StageNumber]._BaseRT, _LookData._StageData[_StageNumber]._MaterialValue._BaseMat);
                    _LookData._StageData[_StageNumber]._MetRT.DiscardContents();
                    _BlitPass.BlitPassRT(_LookData._StageData[_JumpToStageRef]._MetRT, _LookData._StageData[_StageNumber]._MetRT, _LookData._StageData[_StageNumber]._MaterialValue._MetallicMat);

                    yield return new WaitForEndOfFrame();
                } else {
                    // Same two passes as above but with stage as the source. This branch points
                    // the mannequin at the new textures itself before waiting 0.2 s.
                    _RevealHandler._BaseReveal.DiscardContents();
                    _LookData._StageData[_SkipToStageRef]._BaseRT.DiscardContents();
                    _LookData._StageData[_SkipToStageRef]._MaterialValue.UpdateValues(_LookData._StageData[_SkipToStageRef]._Iridescence);
                    MaterialUpdate(_SkipToStageRef);
                    _BlitPass.BlitPassRT(_LookData._StageData[stage]._BaseRT, _RevealHandler._BaseReveal, _LookData._StageData[_SkipToStageRef]._MaterialValue._BaseMat);
                    _LookData._StageData[_SkipToStageRef]._MetRT.DiscardContents();
                    _BlitPass.BlitPassRT(_LookData._StageData[stage]._MetRT, _RevealHandler._MetReveal, _LookData._StageData[_SkipToStageRef]._MaterialValue._MetallicMat);

                    _LookData._StageData[_StageNumber]._BaseRT.DiscardContents();
                    _LookData._StageData[_StageNumber]._MaterialValue.UpdateValues(_LookData._StageData[_StageNumber]._Iridescence);
                    MaterialUpdate(_StageNumber);
                    _BlitPass.BlitPassRT(_LookData._StageData[stage]._BaseRT, _LookData._StageData[_StageNumber]._BaseRT, _LookData._StageData[_StageNumber]._MaterialValue._BaseMat);
                    _LookData._StageData[_StageNumber]._MetRT.DiscardContents();
                    _BlitPass.BlitPassRT(_LookData._StageData[stage]._MetRT, _LookData._StageData[_StageNumber]._MetRT, _LookData._StageData[_StageNumber]._MaterialValue._MetallicMat);

                    _MannequinBaseMat.SetTexture("_MainTex", _LookData._StageData[stageNumber]._BaseRT);
                    _MannequinBaseMat.SetTexture("_Metallic", _LookData._StageData[stageNumber]._MetRT);

                    yield return new WaitForSeconds(.2f);
                }
            } else {
                // The textures differ, so this stage's layer is drawn over the reveal textures,
                // which hold the earlier result built just above.
                _LookData._StageData[_StageNumber]._BaseRT.DiscardContents();
                _LookData._StageData[_StageNumber]._MaterialValue.UpdateValues(_LookData._StageData[_StageNumber]._Iridescence);
                MaterialUpdate(_StageNumber);
                _BlitPass.BlitPassRT(_RevealHandler._BaseReveal, _LookData._StageData[_StageNumber]._BaseRT, _LookData._StageData[_StageNumber]._MaterialValue._BaseMat);
                _LookData._StageData[_StageNumber]._MetRT.DiscardContents();
                _BlitPass.BlitPassRT(_RevealHandler._MetReveal, _LookData._StageData[_StageNumber]._MetRT, _LookData._StageData[_StageNumber]._MaterialValue._MetallicMat);
            }

            //Update the mannequin meshs base and metallic textures
            _MannequinBaseMat.SetTexture("_MainTex", _LookData._StageData[stageNumber]._BaseRT);
            _MannequinBaseMat.SetTexture("_Metallic", _LookData._StageData[stageNumber]._MetRT);
        } else {
            // Stage 0 starts from the default base and metallic textures, and no earlier stage is
            // read.
            if (_StageNumber == 0) {
                _LookData._StageData[_StageNumber]._MaterialValue.UpdateValues(_LookData._StageData[_StageNumber]._Iridescence);
                MaterialUpdate(_StageNumber);
                _BlitPass.BlitPassRT(_DefaultBase, _LookData._StageData[_StageNumber]._BaseRT, _LookData._StageData[_StageNumber]._MaterialValue._BaseMat);
                _BlitPass.BlitPassRT(_DefaultMet, _LookData._StageData[_StageNumber]._MetRT, _LookData._StageData[_StageNumber]._MaterialValue._MetallicMat);
            }

            // A skipRT stage shows the previous stage's textures on the mannequin.
            if (_LookData._StageData[_StageNumber].skipRT) {
                _MannequinBaseMat.SetTexture("_MainTex", _LookData._StageData[stageNumber - 1]._BaseRT);
                _MannequinBaseMat.SetTexture("_Metallic", _LookData._StageData[stageNumber - 1]._MetRT);
            }
        }

        //Skipping Check//
        if (_LookData._StageData[_StageNumber].dualPass) {
            // The next stage is built straight after this one from inside this coroutine, so one
            // navigation call builds both stages.
            _StageNumber++;
            InitiateStage();
        }

        // For stage 0 the mannequin is pointed at stage 0's textures at the end.
        if (stageNumber == 0) {
            _MannequinBaseMat.SetTexture("_MainTex", _LookData._StageData[stageNumber]._BaseRT);
            _MannequinBaseMat.SetTexture("_Metallic", _LookData._StageData[stageNumber]._MetRT);
        }
    }

    /// <summary>
    /// Loads per-stage values into a stage's materials before CreateStage blits with them. Stage
    /// 0's _ColorR takes the hair tone, and any other stage takes its Channel_1.
    /// </summary>
    public void MaterialUpdate(int stageNumber) {
        if (stageNumber == 0) {
            _LookData._StageData[stageNumber]._MaterialValue._BaseMat.SetColor("_ColorR", _HairColor._HairTone);
        } else {
            _LookData._StageData[stageNumber]._MaterialValue._BaseMat.SetColor("_ColorR", _LookData._StageData[stageNumber]._MaterialValue._ColorData.Channel_1);
        }

        // A stage with _EyebrowMask takes its mask texture and mask switch from stage 1, whatever
        // its own index.
        if (_LookData._StageData[stageNumber]._EyebrowMask) {
            _LookData._StageData[stageNumber]._MaterialValue._BaseMat.SetTexture("_AdditionalMask", _LookData._StageData[1]._EyebrowMaskList);
            _LookData._StageData[stageNumber]._MaterialValue._BaseMat.SetVector("_AdiMaskSwitch", _LookData._StageData[1]._MaterialValue._BaseReveal);
        }

        //individual Reveal offset through material//
        if (_LookData._StageData[stageNumber]._LayerNumbers.Length != 0) {
            //BaseVector
            int _L01 = _LookData._StageData[stageNumber]._LayerNumbers[0];
            // When _LayerNumbers is given, its first four entries are read, one per channel, so
            // the array needs at least four. Each channel is this stage's reveal value times the
            // same channel of the named stage. For example, base x of 1 with stage 2's base x of 0
            // gives 0, so a channel is non-zero only when both values are.
            float _BRev1 = _LookData._StageData[stageNumber]._MaterialValue._BaseReveal.x * _LookData._StageData[_L01]._MaterialValue._BaseReveal.x;
            float _MRev1 = _LookData._StageData[stageNumber]._MaterialValue._MetReveal.x * _LookData._StageData[_L01]._MaterialValue._MetReveal.x;

            int _L02 = _LookData._StageData[stageNumber]._LayerNumbers[1];
            float _BRev2 = _LookData._StageData[stageNumber]._MaterialValue._BaseReveal.y * _LookData._StageData[_L02]._MaterialValue._BaseReveal.y;
            float _MRev2 = _LookData._StageData[stageNumber]._MaterialValue._MetReveal.y * _LookData._StageData[_L02]._MaterialValue._MetReveal.y;

            int _L03 = _LookData._StageData[stageNumber]._LayerNumbers[2];
            float _BRev3 = _LookData._StageData[stageNumber]._MaterialValue._BaseReveal.z * _LookData._StageData[_L03]._MaterialValue._BaseReveal.z;
            float _MRev3 = _LookData._StageData[stageNumber]._MaterialValue._MetReveal.z * _LookData._StageData[_L03]._MaterialValue._MetReveal.z;

            int _L04 = _LookData._StageData[stageNumber]._LayerNumbers[3];
            float _BRev4 = _LookData._StageData[stageNumber]._MaterialValue._BaseReveal.w * _LookData._StageData[_L04]._MaterialValue._BaseReveal.w;
            float _MRev4 = _LookData._StageData[stageNumber]._MaterialValue._MetReveal.w * _LookData._StageData[_L04]._MaterialValue._MetReveal.w;

            Vector4 _BaseVector = new Vector4(_BRev1, _BRev2, _BRev3, _BRev4);
            Vector4 _MetVector = new Vector4(_MRev1, _MRev2, _MRev3, _MRev4);

            _LookData._StageData[stageNumber]._MaterialValue._BaseMat.SetVector("_RevealSwitch", _BaseVector);
            _LookData._StageData[stageNumber]._MaterialValue._MetallicMat.SetVector("_RevealSwitch", _MetVector);
        } else {
            // With no layer numbers, the stage's own reveal vectors are used unchanged.
            _LookData._StageData[stageNumber]._MaterialValue._BaseMat.SetVector("_RevealSwitch", _LookData._StageData[stageNumber]._MaterialValue._BaseReveal);
            _LookData._StageData[stageNumber]._MaterialValue._MetallicMat.SetVector("_RevealSwitch", _LookData._StageData[stageNumber]._MaterialValue._MetReveal);
        }
    }

    /// <summary>
    /// Only stores the tone; SkinColour applies it.
    /// </summary>
    public void SetSkinTone(ColourDataItem colour) {
        _SkinTone = colour.Tone;
    }

    /// <summary>
    /// Sets the skip flag of the first stage with this StageID, and changes nothing if there is no
    /// match. Nothing is rebuilt here; the flag is read the next time stages are moved or built.
    /// </summary>
    public void SetSkip(string id, bool skip) {
        for (int i = 0; i < _LookData._StageData.Length; i++) {
            if (id == _LookData._StageData[i].StageID) {
                _LookData._StageData[i]._SkipStage = skip;
                break;
            }
        }
    }
}
