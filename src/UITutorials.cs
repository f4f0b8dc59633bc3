/*
 * Runs the step-by-step makeup tutorial screen. _setData stores a TutorialTracker and a
 * MannequinDataItem, and _onShow relies on both when it calls _displayStage from the tracker's
 * StartingStepIndex. Each step is matched to the mannequin's features. Mask steps in the
 * contouring and blusher stages build an AR face mask; every other step is animated on the
 * mannequin. NextStep and PreviousStep move the index and hand off to other screens past either
 * end. The play button reappears only after an animation finishes, and never in full camera view.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorials : UIBase
{
    [Header("Advanced UI Elements")]
    public NavBlobs Blobs;
    public TutorialStepPanel StepTextPanel;
    public TutorialTipsTricksPanel TipsTricksPanel;
    public UITutorialsHelper UIHelper;

    [Header("Advanced UI Bars")]
    public RectTransform MiddleBar;

    [Header("Toggle AR")]
    public Image ARToggle;
    public Sprite SwitchToAR;
    public Sprite SwitchToCam;

    [Header("Audio")]
    public AudioClip[] OnCompleteAudio;

    TutorialTracker _tracker;
    MannequinDataItem _mannequin;
    /// <summary>
    /// Index into _tracker.Steps for the step on screen.
    /// </summary>
    int _stepIndex;

    /// <summary>
    /// The current step after MatchingFeatures adapts it to the mannequin; its Animation, StepTips
    /// and StepID drive playback.
    /// </summary>
    TutorialStepDataItem _step;
    /// <summary>
    /// _makeup starts true and is flipped by ToggleAR. _animationComplete records whether the last
    /// animation finished, so camera changes can restore the play button.
    /// </summary>
    bool _makeup = true, _animationComplete;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_MAKEUP_TUTORIAL;
    }

    public void NextStep()
    {
        // Clears the morph weight this step set in _displayStep, so the next step starts from a
        // neutral face.
        if (_step.Animation)
        {
            MannequinController.Instance.SetBlendWeight(_step.Animation.MorphID, 0);
        }

        // Trial sessions report progress through TrialProgress in _displayStep instead of per-step
        // completion events.
        if (_tracker.Session != TutorialTracker.SessionType.Trial)
        {
            FacebookAnalytics.MakeupTutorialStepComplete(_tracker.Style.StyleName, _tracker.CurrentStage.StageName, _tracker.Steps[_stepIndex].StepID);
        }

        _stepIndex++;
        // Moving past the last step hands off to _nextStage without showing a step. _displayStage
        // resets the index on the next show.
        if (_stepIndex >= _tracker.Steps.Count)
        {
            _nextStage();
        }
        else
        {
            _displayStep();
            Blobs.NextBlob();
            MannequinController.Instance.NextStep();
        }

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_NEXT, GetScreenName());
    }

    public void PreviousStep()
    {
        if (_step.Animation)
        {
            MannequinController.Instance.SetBlendWeight(_step.Animation.MorphID, 0);
        }

        _stepIndex--;
        // Going back from the first step clamps the index to 0 and opens an earlier screen instead
        // of showing step -1.
        if (_stepIndex < 0)
        {
            _stepIndex = 0;
            _previousStage();
        }
        else
        {
            _displayStep();
            Blobs.PrevBlob();
            MannequinController.Instance.PrevStep();
        }

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    public void ShowTipsTricks()
    {
        // StepTips is null on steps without tips; _displayStep hides ImgTips for those steps.
        TipsTricksPanel.SetTips(_step.StepTips.Tips);
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_TIPS_AND_TRICKS, GetScreenName());
    }

    public void Play()
    {
        // Cleared before the replay, so a camera change during playback keeps the play button
        // hidden.
        _animationComplete = false;
        MannequinController.Instance.RunAnimation(_onAnimationComplete, _tracker.GetColour(_step.StepID));
        UIHelper.BtnPlay.gameObject.SetActive(false);
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PLAY_MAKEUP_ANIMATION, GetScreenName());
    }

    public void ToggleAR()
    {
        _makeup = !_makeup;
        ARToggle.sprite = !_makeup ? SwitchToCam : SwitchToAR;
        _enableARMask(_makeup);
    }

    protected override void _onShow()
    {
        base._onShow();

        UIManager.Instance.CleanStack();

        Blobs.gameObject.SetActive(true);
        // Every visit starts in full mannequin view with the AR mask off and dragging disabled;
        // mask steps switch views later in _displayStep.
        _enableVisageCam(false);

        _enableARMask(false);
        MannequinController.Instance.EnableDrag(false);
        CameraController.Instance.SetState(CameraController.CameraState.MannequinFull);

        MiddleBar.GetComponent<ScreenDivider>().SetState(ScreenDivider.EBarPosition.Top);

        _displayStage();

        // Instructions appear only on the first tutorial of the first session, and never for
        // contouring sessions. Once the popup closes, _onInstructionsHide replays the current
        // step's animation.
        if (UserData.Current.Session.FirstSession &&
            UserData.Current.Session.IsFirstTutorial &&
            _tracker.Session != TutorialTracker.SessionType.Contouring)
        {
            UIManager.Instance.ShowInstructionsPopup("Tutorial Intructions",
                                         AudioData.Current.GetAudio(StringIDs.ID_AUDIO_HOW_TO_USE_TUTORIALS).Audio,
                                         InstructionsPopup.InstructionType.Tutorial,
                                         _onInstructionsHide);
        }
    }

    protected override void _onHide()
    {
        base._onHide();

        // Logged with the reason "Menu Clicked" on every hide, whatever caused it.
        FacebookAnalytics.TrailEnded("Menu Clicked");

        _enableVisageCam(false);

        MannequinController.Instance.Clear();
        CameraController.Instance.DisableCamera();

        UIHelper.FaceDots.SetActive(false);
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);

        // The tracker must be args[0] and the mannequin args[1]; an argument of another type
        // becomes null through the as cast.
        _tracker = args[0] as TutorialTracker;
        _mannequin = args[1] as MannequinDataItem;
    }

    protected override void _onCameraChange(CameraController.CameraState state)
    {
        base._onCameraChange(state);
        UIHelper.UpdatePosition(state);

        // Split view hides the step text both here and in _displayStep, so the result is the same
        // whichever runs last.
        StepTextPanel.gameObject.SetActive(!(state == CameraController.CameraState.Split));
        // Play is restored only after a finished animation, and is always hidden in full camera
        // view.
        UIHelper.BtnPlay.gameObject.SetActive(_animationComplete);

        if (state == CameraController.CameraState.VisageFull)
        {
            UIHelper.BtnPlay.gameObject.SetActive(false);
        }
    }

    private void _nextStage()
    {
        // Trial and contouring sessions end at their last step and return to the main menu. Other
        // sessions complete the stage and open the overview, or the completion screen when the
        // tracker has no further stage.
        if (_tracker.Session == TutorialTracker.SessionType.Trial)
        {
            FacebookAnalytics.TrailEnded("Complete");
            UIManager.Instance.ShowBrowseLooks(false, false, _tracker.Style);
            UIManager.Instance.CleanStack();
            AppController.Instance.SetState(AppState.MainMenu);
        }
        else if(_tracker.Session == TutorialTracker.SessionType.Contouring)
        {
            UIManager.Instance.ShowLookBook(false, true, UserData.Current.Data.Looks.ToArray());
            UIManager.Instance.CleanStack();
            AppController.Instance.SetState(AppState.MainMenu);
        }
        else if (_tracker.HasNext())
        {
            _tracker.CompleteStage(true);
            UIManager.Instance.ShowStageOverview(false, false, _tracker);
        }
        else
        {
            UIManager.Instance.ShowTutorialComplete(false, false, _tracker);
        }
    }

    private void _previousStage()
    {
        // Backing out of the first contouring step returns to the stage overview; any other stage
        // returns to the required products screen.
        if(_tracker.CurrentStage.StageID == StringIDs.ID_STAGE_CONTOURING)
        {
            UIManager.Instance.ShowStageOverview(false, false, _tracker);
        }
        else
        {
            UIManager.Instance.ShowRequiredProducts(false, false, _tracker);
        }
    }

    private void _displayStage()
    {
        _stepIndex = _tracker.StartingStepIndex;
        Blobs.InitBlobs(_tracker.Steps.Count);

        UIHelper.TxtStage.text = _tracker.CurrentStage.StageName;
        _displayStep();
    }

    private void _displayStep()
    {
        // MatchingFeatures picks the step variant for this mannequin. The unmatched step still
        // supplies the description, audio, mask flag and id.
        _step = _tracker.Steps[_stepIndex].MatchingFeatures(_mannequin.GetAllFeatures());

        StepTextPanel.gameObject.SetActive(!(CameraController.Instance.State == CameraController.CameraState.Split));
        StepTextPanel.SetTip(_tracker.Steps[_stepIndex].StepDescription);

        UIHelper.ImgTips.gameObject.SetActive(!(_step.StepTips == null));
        UIHelper.FaceDots.SetActive(false);

        ARToggle.gameObject.SetActive(false);

        // Steps without audio clear the tutorial layer, so the previous step's narration stops.
        if (_tracker.Steps[_stepIndex].Audio != null)
        {
            AudioManager.Instance.Play(_tracker.Steps[_stepIndex].Audio.Audio, AudioManager.LAYER_TUTORIAL_STAGE, AudioClear.layer, 0.5f);
        }
        else
        {
            AudioManager.Instance.Clear(AudioManager.LAYER_TUTORIAL_STAGE, AudioClear.layer);
        }

        if (_step.StepTips != null)
        {
            SoundEffectFiles.Instance.PlayClip(SoundEffectFiles.EAudioFile.TipNotification);
            // The extra tip explanation plays only while IsFirstTip is set.
            if (UserData.Current.Session.IsFirstTip)
            {
                AudioManager.Instance.Play(AudioData.Current.GetAudio(StringIDs.ID_AUDIO_TIP_ICON_INFO).Audio, AudioManager.LAYER_DEFAULT, AudioClear.none, 0.5f);
            }
            Observer.OnTipShow();
        }

        // Non-mask steps set the morph, configure the animation for the user's handedness, and run
        // it at once. The contouring stage also forces full mannequin view.
        if (!_tracker.Steps[_stepIndex].IsMask)
        {
            MannequinController.Instance.SetBlendWeight(_step.Animation.MorphID, _step.Animation.MorphValue);
            MannequinController.Instance.SetAnimation(_step.Animation, _step.StageReveal, _tracker.GetColour(_step.StepID), UserData.Current.Data.LeftHanded);
            MannequinController.Instance.RunAnimation(_onAnimationComplete, _tracker.GetColour(_step.StepID));

            FaceTracker.Instance.DrawMesh(false);
            MiddleBar.gameObject.SetActive(true);
            if (_tracker.CurrentStage.StageID == StringIDs.ID_STAGE_CONTOURING)
            {
                CameraController.Instance.SetState(CameraController.CameraState.MannequinFull);
            }
        }
        else if(_tracker.CurrentStage.StageID == StringIDs.ID_STAGE_CONTOURING)
        {
            CameraController.Instance.SetState(CameraController.CameraState.VisageFull);
            MiddleBar.gameObject.SetActive(false);
            UIHelper.TopBar.gameObject.SetActive(true);
            UIHelper.FaceDots.SetActive(true);

            // The first contouring step builds the full contour mask, and later steps build the
            // high-low contour mask. Both use the face and nose shape feature IDs.
            if (_tracker.Steps[_stepIndex].StepID == StringIDs.ID_STEP_CONTOURING_1)
            {
                FaceTracker.Instance.ARMask.BuildContourMask(_onMaskBuilt, _mannequin.FaceShape.FeatureID, _mannequin.NoseShape.FeatureID);
            }
            else
            {
                FaceTracker.Instance.ARMask.BuildHighLowContourMask(_onMaskBuilt, _mannequin.FaceShape.FeatureID, _mannequin.NoseShape.FeatureID);
            }

            // Setting _makeup to false and then calling ToggleAR leaves it true, shows SwitchToAR
            // and enables the AR mask.
            ARToggle.gameObject.SetActive(true);
            _makeup = false;
            ToggleAR();
        }
        else if (_tracker.CurrentStage.StageID == StringIDs.ID_STAGE_BUSHER)
        {
            // Mask steps in this stage build a mask from the face shape and switch the camera to
            // split view.
            FaceTracker.Instance.ARMask.BuildBlusherMask(_onMaskBuilt, _mannequin.FaceShape);

            CameraController.Instance.SetState(CameraController.CameraState.Split);
            MiddleBar.gameObject.SetActive(true);
        }

        // Every step change leaves play hidden and marks the animation as unfinished.
        _animationComplete = false;
        UIHelper.BtnPlay.gameObject.SetActive(false);

        if (_tracker.Session == TutorialTracker.SessionType.Trial)
        {
            FacebookAnalytics.TrialProgress(_tracker.Steps[_stepIndex].StepID);
        }
    }

    private void _onAnimationComplete()
    {
        UIHelper.BtnPlay.gameObject.SetActive(true);
        _animationComplete = true;

        // In full camera view the button stays hidden. _animationComplete stays true, so leaving
        // that view brings the button back through _onCameraChange.
        if(CameraController.Instance.State == CameraController.CameraState.VisageFull)
        {
            UIHelper.BtnPlay.gameObject.SetActive(false);
        }
    }

    private void _onMaskBuilt()
    {
        // The face mesh is drawn only once a mask is ready; non-mask steps turn it off in
        // _displayStep.
        FaceTracker.Instance.DrawMesh(true);
    }

    private void _onInstructionsHide()
    {
        _animationComplete = false;
        MannequinController.Instance.RunAnimation(_onAnimationComplete, _tracker.GetColour(_step.StepID));
        UIHelper.BtnPlay.gameObject.SetActive(false);
    }
}
