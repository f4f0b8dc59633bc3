/*
 * Drives the user settings screen. _onShow takes UserData.Current.Data, snapshots handedness,
 * voice volume and effects volume into TempUserSettings, and pushes the stored values into the
 * controls. Handlers write into that data and apply audio levels at once, so changes take effect
 * before saving. ApplySettings saves and leaves, while OnBack restores the snapshot fields and
 * leaves without saving. Clearing data and restoring purchases both go through popups and
 * callbacks.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class UIUserSettings : UIBase
{
    public const string VOICE_PARAMETER = "VoiceVolume";
    public const string EFFECTS_PARAMETER = "EffectsVolume";
    public const string MUSIC_PARAMETER = "MusicVolume";

    public AudioMixer Mixer;
    public Image LeftHandImage;
    public Image RightHandImage;
    public Image[] AgeRange;
    public Slider MusicSlider;
    public Slider EffectsSlider;
    public Slider VoiceSlider;
    public Color Active;
    public Color InActive;

    public Button BtnRestorePurchases;

    /// <summary>
    /// Set in _onShow; the volume properties read and write this object.
    /// </summary>
    UserDataItem _userData;
    /// <summary>
    /// Values as they were when the screen opened, restored by OnBack.
    /// </summary>
    TempUserSettings _tempData;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCRREN_PERSONAL_SETTINGS;
    }

    #region Properties
    public int MusicVol {
        get { return _userData.MusicVolume; }
        set { _userData.MusicVolume = value; }
    }
    public int EffectVol {
        get { return _userData.SoundVolume; }
        set { _userData.SoundVolume = value; }
    }

    public int VoiceVol {
        get { return _userData.VoiceVolume; }
        set { _userData.VoiceVolume = value; }
    }

    #endregion

    /// <summary>
    /// Highlights exactly one hand: both images are reset to InActive, then the chosen one is set
    /// to Active.
    /// </summary>
    public void SetHandedness(bool isLeftHanded)
    {
        _userData.LeftHanded = isLeftHanded;

        LeftHandImage.color = InActive;
        RightHandImage.color = InActive;

        if(isLeftHanded)
        {
            LeftHandImage.color = Active;
        }
        else
        {
            RightHandImage.color = Active;
        }
    }

    public void SetAge(int range)
    {
        foreach (Image img in AgeRange)
        {
            img.color = InActive;
        }

        // range is an index into AgeRange; only that image ends up Active.
        AgeRange[range].color = Active;
    }

	public void ApplySettings()
	{
        UserData.Current.SaveData();
		UIManager.Instance.ShowPrevious();
	}

    /// <summary>
    /// Only voice, effects and handedness are put back, and the two volumes applied again; music
    /// volume is not captured in the snapshot.
    /// </summary>
    public void OnBack()
    {
        // The snapshot holds floats, which are cast back to int for the properties.
        VoiceVol = (int)_tempData.VoiceVol;
        EffectVol = (int)_tempData.EffectsVol;
        _userData.LeftHanded = _tempData.LeftHanded;
        // Stored volumes are divided by 100 for the audio managers, so 75 becomes 0.75.
        SoundEffectFiles.Instance.SetAudioLevel(EffectVol / 100f);
        AudioManager.Instance.SetAudioLevel(VoiceVol / 100f);

        UserData.Current.Data = _userData;

        UIManager.Instance.ShowPrevious();
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    public void SetMusicVol(Slider sender)
    {
        MusicVol = (int)sender.value;
        MusicFiles.Instance.SetAudioLevel();
    }

    public void SetEffectVol(Slider sender)
    {
        EffectVol = (int)sender.value;
        // The float slider value is used here while the stored volume is truncated, so 42.7 stores
        // 42 and sets a level of 0.427.
        SoundEffectFiles.Instance.SetAudioLevel(sender.value / 100);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.SLIDER_EFFECT_VOLUME, GetScreenName());
    }

    public void SetVoiceVol(Slider sender)
    {
        VoiceVol = (int)sender.value;

        AudioManager.Instance.SetAudioLevel(sender.value / 100);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.SLIDER_VOICE_VOLUME, GetScreenName());
    }

    public void ClearData()
    {
        // Runs only if Yes is chosen; the app quits right after the data is cleared.
        System.Action onYes = delegate ()
        {
            DataManager.Instance.ClearData();
            Application.Quit();
        };

        QuestionPopupParams _params = new QuestionPopupParams("Clear all user data and close app, all in app purchases are saved. Are you sure you want to continue?",
                                                              new QuestionPopupData("Yes", onYes),
                                                              new QuestionPopupData("No", null));
        _params.PopupPos = QuestionPopup.PopupPosition.Mid;
        UIManager.Instance.ShowYesNoQuestionPopup(_params);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_CLEAR_DATA, GetScreenName());
    }

    public void RestorePurchases()
    {
        // The loading screen stays up until the Okay button from _onRestore or _onRestoreFail
        // hides it.
        UIManager.Instance.ToggleLoadingScreen(true);
        IAPManager.Instance.RestorePurchases(_onRestore, _onRestoreFail);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_RESTORE_PURCHASES, GetScreenName());
    }

    protected override void _onShow()
    {
        base._onShow();
        _userData = UserData.Current.Data;
        // The snapshot is taken before the setters below run, so OnBack returns to the values
        // found on open.
        _tempData = new TempUserSettings(_userData.LeftHanded, _userData.VoiceVolume, _userData.SoundVolume);

        SetHandedness(_userData.LeftHanded);

        // Each slider is set, then passed to its handler so audio levels match stored data. This
        // also sends the effect and voice slider analytics events every time the screen opens.
        MusicSlider.value = MusicVol;
        EffectsSlider.value = EffectVol;
        VoiceSlider.value = VoiceVol;

        SetMusicVol(MusicSlider);
        SetEffectVol(EffectsSlider);
        SetVoiceVol(VoiceSlider);

        // The restore purchases button is hidden on Android.
        if(Application.platform == RuntimePlatform.Android)
        {
            BtnRestorePurchases.gameObject.SetActive(false);
        }
    }

    protected override void _init()
    {
        base._init();
    }

    private void _onRestore()
    {
        System.Action onYes = delegate ()
        {
            UIManager.Instance.ToggleLoadingScreen(false);
        };

        QuestionPopupParams _params = new QuestionPopupParams("Your previous purchases have been restored",
                                                              new QuestionPopupData("Okay", onYes),
                                                              new QuestionPopupData(string.Empty));
        _params.PopupPos = QuestionPopup.PopupPosition.Mid;
        UIManager.Instance.ShowYesNoQuestionPopup(_params);
    }

    private void _onRestoreFail()
    {
        UIManager.Instance.ToggleLoadingScreen(false);
    }
}

/// <summary>
/// Read-only snapshot of the settings that OnBack restores; the volumes are held as floats.
/// </summary>
internal class TempUserSettings
{
    public TempUserSettings(bool leftHanded, float voiceVol, float effectsVol)
    {
        LeftHanded = leftHanded;
        VoiceVol = voiceVol;
        EffectsVol = effectsVol;
    }

    public bool LeftHanded { get; private set; }
    public float VoiceVol { get; private set; }
    public float EffectsVol { get; private set; }
}
