/*
 * Walks the user through the mannequin's feature groups in the order DataManager gives for the
 * target. _setData takes the mannequin and an optional tutorial tracker. _onShow zeroes the active
 * morphs, applies the mannequin, starts the first group and refreshes the slider features. Inside
 * a group, feature buttons or the slider change the mannequin; group navigation saves user data
 * and moves _groupIndex. After the last group a popup either accepts the mannequin, leading to the
 * stage overview when a tracker exists and to the main menu otherwise, or restarts refinement at
 * group 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMannequinCreation : UIBase
{
    public Text StageText;
    public UIMannequinCreationHelper Helper;

    /// <summary>
    /// Index into _features; reset to 0 in _init, in _onClean and when the user chooses to refine.
    /// </summary>
    private int _groupIndex;
    private MannequinDataItem _target;
    private MannequinFeature[] _features;
    private TutorialTracker _tracker;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_MANNEQUIN;
    }

    public void OnNextFeature()
    {
        Helper.Blobs.NextBlob();

        _features[_groupIndex].Next();

        _updateFeautureDisplay();

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_NEXT_FEATURE, GetScreenName());
    }

    public void OnPreviousFeature()
    {
        Helper.Blobs.PrevBlob();

        _features[_groupIndex].Previous();
        _features[_groupIndex].UpdateMannequin(_target);

        _updateFeautureDisplay();

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS_FEATURE, GetScreenName());
    }

    public void OnNextFeatureGroup()
    {
        // User data is saved on every group step, before the index moves.
        _saveData();

        _groupIndex++;

        // Past the last group the index stays at Length and the completion popup opens.
        if (_groupIndex >= _features.Length)
        {
            _onMannequinComplete();
        }
        else
        {
            _initFeature();
        }

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_NEXT, GetScreenName());
    }

    public void OnPreviousFeatureGroup()
    {
        _saveData();

        // There is no lower-bound check here; _initFeature hides the previous-group button at
        // group 0.
        _groupIndex--;      
        _initFeature();

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    public void SwitchCamera()
    {
        Helper.SwitchCamera();
    }

    public void OnSliderUpdate(float value)
    {
        if (_features[_groupIndex].isSlider)
        {
            // The slider's float is truncated: 42.7 becomes 42.
            _features[_groupIndex].UpdateValue((int)value);
            _features[_groupIndex].UpdateMannequin(_target);

            StageText.text = _features[_groupIndex].GetFeatureName().ToUpper();
        }
    }

    protected override void _onShow()
    {
        base._onShow();

        StartCoroutine(MannequinController.Instance.MakeupEffects.InitStage(1, null));

        string[] morphs = MannequinController.Instance.GetActiveMorphs();
        // Every active morph is zeroed before SetMannequin, so the target is applied to neutral
        // blend weights.
        for(int i = 0; i < morphs.Length; ++i)
        {
            MannequinController.Instance.SetBlendWeight(morphs[i], 0.0f);
        }

        MannequinController.Instance.SetMannequin(_target);

        MannequinController.Instance.Mannequin.gameObject.SetActive(true);

        CameraController.Instance.SetMannequinCamera(AnimationCamera.Default);

        MannequinController.Instance.EnableDrag(true);

        if (UserData.Current.Data.IsNewUser)
        {
            UIManager.Instance.ShowInstructionsPopup(
                "Mannequin Instructions",
                AudioData.Current.GetAudio(StringIDs.ID_AUDIO_HOW_TO_USE_MANNEQUIN).Audio,
                InstructionsPopup.InstructionType.MannequinCreation,
                null);
        }

        _initFeature();

        _enableVisageCam(true);

        Helper.Init();

        // GetType() matches only the exact MannequinFeatureSlider type, not subclasses. Each
        // matched slider is fed its CurrentValue again.
        foreach(var feature in _features)
        {
            if(feature.GetType() == typeof(MannequinFeatureSlider))
            {
                feature.UpdateValue((feature as MannequinFeatureSlider).CurrentValue);
            }
        }
    }

    protected override void _init()
    {
        base._init();

        _groupIndex = 0;
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);

        _target = (MannequinDataItem)args[0];

        // args needs at least two elements; a null second element means no tutorial follows
        // acceptance.
        _tracker = args[1] == null ? null : (TutorialTracker)args[1];

        _features = DataManager.Instance.Features.GetFeatureOrder(_target);
    }

    protected override void _onClean()
    {
        base._onClean();

        _groupIndex = 0;
        _target = null;
        _features = null;
    }

    protected override void _onHide()
    {
        base._onHide();

        _enableVisageCam(false);

        CameraController.Instance.DisableCamera();

        MannequinController.Instance.ResetMannequinPos();
    }

    private void _updateFeautureDisplay()
    {
        _features[_groupIndex].UpdateMannequin(_target);

        StageText.text = _features[_groupIndex].GetFeatureName().ToUpper();

        // The swatch and mask are reset before one display mode is chosen. Priority runs overlay,
        // then swatch, then texture; if none applies, the overlay image is hidden.
        Helper.ImgColourSwatch.gameObject.SetActive(false);
        Helper.ImgMask.enabled = false;

        if (_features[_groupIndex].GetOverlay())
        {
            Helper.OnFeatureMorph(_features[_groupIndex].GetOverlay());
        }
        else if(_features[_groupIndex].GetSwatch() != null)
        {
            Helper.OnFeatureColour(_features[_groupIndex].GetSwatch());
        }
        else if(_features[_groupIndex].GetTexture())
        {
            Helper.OnFeatureTexture(_features[_groupIndex].GetTexture());
        }
        else
        {
            Helper.ImgFeatureOverlay.gameObject.SetActive(false);
        }

        AudioManager.Instance.Play(_features[_groupIndex].GetCurrentFeatureAudio(), AudioManager.LAYER_MANNEQUIN_FEATURE, AudioClear.layer);
    }

    private void _onMannequinComplete()
    {
        MannequinController.Instance.ResetMannequinPos();

        Helper.OnMannequinComplete();

        CameraController.Instance.SetMannequinCamera(AnimationCamera.Overview);

        CameraController.Instance.SetState(CameraController.CameraState.MannequinFull);

        MannequinController.Instance.EnableDrag(true);

        AudioManager.Instance.Clear(AudioManager.LAYER_DEFAULT, AudioClear.all); 

        // A first session shows "Continue to Tutorial" and plays the presentation audio; later
        // sessions show "Yes".
        string okeyText = !UserData.Current.Session.FirstSession ? "Yes" : "Continue to Tutorial";       

        QuestionPopupParams q = new QuestionPopupParams("Are you happy with your mannequin?",
            new QuestionPopupData(okeyText, _onYes),
            new QuestionPopupData("Refine Mannequin", _onNo));

        q.PopupPos = QuestionPopup.PopupPosition.Bottom;
        q.ShowBackground = false;
        q.Alpha = 0.6f;

        if (UserData.Current.Session.FirstSession)
        {
            AudioManager.Instance.Play(AudioData.Current.GetAudio(StringIDs.ID_AUDIO_PRESENT_MANNEQUIN).Audio, AudioManager.LAYER_DEFAULT, AudioClear.none);
        }

        UIManager.Instance.ShowYesNoQuestionPopup(q);
    }

    private void _initFeature()
    {
        // Group 0 has no previous group, so the button is hidden; OnPreviousFeatureGroup relies on
        // this.
        Helper.BtnPreviousFeature.gameObject.SetActive(!(_groupIndex == 0));

        _features[_groupIndex].Init(_target);

        Helper.Blobs.InitBlobs(_features[_groupIndex].Count);

        Helper.BtnNextMorph.gameObject.SetActive(true);
        Helper.BtnPrevMorph.gameObject.SetActive(true);

        // The slider is hidden by default and handled only for slider groups.
        Helper.MannequinSlider.gameObject.SetActive(false);
        if (_features[_groupIndex].isSlider)
        {
            Helper.OnFeatureSlider();

            // Listeners are removed before value is assigned, so setting the starting value does
            // not trigger OnSliderUpdate. The listener is added back afterwards.
            Helper.MannequinSlider.onValueChanged.RemoveAllListeners();

            // The age group uses a maximum of 70; every other slider uses 100.
            Helper.MannequinSlider.maxValue = _features[_groupIndex].GetGroupName() == StringIDs.ID_FEATURE_AGE ? 70 : 100;

            Helper.MannequinSlider.value = (_features[_groupIndex] as MannequinFeatureSlider).CurrentValue;

            Helper.MannequinSlider.onValueChanged.AddListener(OnSliderUpdate);
        }

        _updateFeautureDisplay();

        // Play audio for current category
        AudioManager.Instance.Play(_features[_groupIndex].GetCategoryAudio(), AudioManager.LAYER_MANNEQUIN_GROUP, AudioClear.layer);

        AudioManager.Instance.Play(_features[_groupIndex].GetCurrentFeatureAudio(), AudioManager.LAYER_MANNEQUIN_FEATURE, AudioClear.layer);

        Helper.UpdatePositions(gameObject.GetComponent<RectTransform>(), _features[_groupIndex].GetGroupName()); 
    }

    private void _saveData()
    {
        UserData.Current.SaveData();
    }

    private void _onYes()
    {
        AudioManager.Instance.Clear(AudioManager.LAYER_DEFAULT, AudioClear.all);

        CameraController.Instance.SetState(CameraController.CameraState.Split);

        // Clearing IsNewUser and saving stops the mannequin and AR instruction popups from showing
        // again.
        UserData.Current.Data.IsNewUser = false;

        UserData.Current.SaveData(); 

        MannequinController.Instance.MakeupEffects.Setup(false);

        if(_tracker != null)
        {
            FacebookAnalytics.TutorialMilestone(AnalyticStringData.TUTORIAL_UPDATE_MANNEQUIN_COMPLETE);

            LookBuilder lookBuilder = new LookBuilder(MannequinController.Instance.MakeupEffects, _target);
            lookBuilder.BuildLook(_tracker.Style, _tracker.Look);

            // Builds a fresh tracker from the old one's style, look, stage and session, with
            // colours rebuilt for the mannequin just edited.
            UIManager.Instance.ShowStageOverview(false, false, new TutorialTracker(_tracker.Style, _tracker.Look, _tracker.CurrentStage.StageID, _tracker.Session, lookBuilder.Colours));
        }
        else
        {
            UIManager.Instance.ShowMainMenu(false, false);
        }

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_HAPPY_WITH_MANNEQUIN, GetScreenName());
    }

    private void _onNo()
    {
        AudioManager.Instance.Clear(AudioManager.LAYER_DEFAULT, AudioClear.all);

        // Refining restarts at the first group; the switch button is hidden and the default camera
        // is restored.
        _groupIndex = 0;

        _initFeature();

        Helper.BtnSwitch.gameObject.SetActive(false);

        CameraController.Instance.SetMannequinCamera(AnimationCamera.Default);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_REFINE_MANNEQUIN, GetScreenName());
    }
}
