/*
 * Checks the app's audio and analytics by reading Debug.Lines: AudioManager's layered queue of
 * voice clips and its Clear modes, volumes on the voice source and the mixer, AudioButton, lookup
 * of audio by ID, and FB event lines. A clip counts as played when an "AudioSource.Play: name"
 * line appears. Timings are therefore checked by advancing the loop with App.Run and reading the
 * log between runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AudioTests
{
    static AudioClip _clip(string name) { return AudioClip.Create(name, 1f); }

    static string[] _played()
    {
        // Drops the 18-character prefix "AudioSource.Play: ", leaving the clip names in the order
        // they started.
        return Debug.Lines.Where(l => l.StartsWith("AudioSource.Play: ")).Select(l => l.Substring(18)).ToArray();
    }

    /// <summary>The app at rest on the questions, Gracie's voice over.</summary>
    static AudioManager _quietApp()
    {
        // Seven seconds brings the app to rest on the questions screen; clearing the log and
        // exceptions afterwards leaves only what the test itself causes.
        App.Start(seconds: 7f);
        Debug.Lines.Clear();
        PlayerLoop.Exceptions.Clear();
        return AudioManager.Instance;
    }

    [Fact]
    public void VoiceClipsPlayOneAfterAnotherAfterThePause()
    {
        var audio = _quietApp();
        // The 0.5 s pause comes before the first clip, and the null entry is skipped. Nothing
        // plays by 0.4 s and a has started by 0.6 s. b starts between 1.4 and 1.8 s, and c starts
        // after b, by 2.8 s.
        audio.Play(new[] { _clip("a"), null, _clip("b") }, AudioManager.LAYER_MANNEQUIN_GROUP, AudioClear.none, 0.5f);
        App.Run(0.4f);
        Assert.False(audio.IsPlaying);
        App.Run(0.2f);
        Assert.Equal(new[] { "a" }, _played());
        // A different layer with AudioClear.none does not interrupt: c joins the queue after b.
        audio.Play(_clip("c"), AudioManager.LAYER_MANNEQUIN_FEATURE, AudioClear.none);
        App.Run(0.8f);
        Assert.Equal(new[] { "a" }, _played());
        App.Run(0.4f);
        Assert.Equal(new[] { "a", "b" }, _played());
        App.Run(1f);
        Assert.Equal(new[] { "a", "b", "c" }, _played());
        App.Run(1.2f);
        Assert.False(audio.IsPlaying);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ClearTakesTheLayersClipsOrAll()
    {
        var audio = _quietApp();
        audio.Play(new[] { _clip("a"), _clip("b") }, AudioManager.LAYER_DEFAULT, AudioClear.none);
        audio.Play(_clip("c"), AudioManager.LAYER_MANNEQUIN_GROUP, AudioClear.none);
        audio.Play(_clip("d"), AudioManager.LAYER_MANNEQUIN_FEATURE, AudioClear.none);
        App.Run(0.1f);
        // Clearing the group layer drops only the queued c; a, on the default layer, keeps
        // playing.
        audio.Clear(AudioManager.LAYER_MANNEQUIN_GROUP, AudioClear.layer);
        Assert.True(audio.IsPlaying);
        // a stops, b goes; the queue goes on with d, then e.
        audio.Play(_clip("e"), AudioManager.LAYER_DEFAULT, AudioClear.layer);
        App.Run(2.5f);
        Assert.Equal(new[] { "a", "d", "e" }, _played());

        audio.Play(new[] { _clip("f"), _clip("g") }, AudioManager.LAYER_TUTORIAL_STAGE, AudioClear.none);
        // AudioClear.all drops the queued f and g on the tutorial layer, so only h plays.
        audio.Play(_clip("h"), AudioManager.LAYER_DEFAULT, AudioClear.all);
        App.Run(1.5f);
        Assert.Equal(new[] { "a", "d", "e", "h" }, _played());

        // Cleared in its pause, a clip never starts; a stopped queue waits for the next Play.
        audio.Play(_clip("i"), AudioManager.LAYER_TUTORIAL_STAGE, AudioClear.layer, 0.5f);
        audio.Play(_clip("j"), AudioManager.LAYER_DEFAULT, AudioClear.none);
        audio.Clear(AudioManager.LAYER_TUTORIAL_STAGE, AudioClear.layer);
        App.Run(2f);
        Assert.Equal(new[] { "a", "d", "e", "h" }, _played());
        // This Play starts the queue again, and j, still queued, plays before k.
        audio.Play(_clip("k"), AudioManager.LAYER_DEFAULT, AudioClear.none);
        App.Run(2.5f);
        Assert.Equal(new[] { "a", "d", "e", "h", "j", "k" }, _played());
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void VolumesReachTheSourcesAndTheMixer()
    {
        App.Start();
        var voice = AudioManager.Instance.GetComponent<AudioSource>();
        Assert.Equal(0.8f, voice.volume, 3);
        AudioManager.Instance.SetAudioLevel(-0.5f);
        Assert.Equal(0.5f, voice.volume, 3);

        var mixer = UIManager.Instance.UserSettings.Mixer;
        UserData.Current.Data.MusicVolume = 50;
        // SetAudioLevel takes no argument and the music volume is set in the user data first; the
        // mixer parameter then reads back 12.
        MusicFiles.Instance.SetAudioLevel();
        float value;
        Assert.True(mixer.GetFloat(MusicFiles.MUSIC_PARAMETER, out value));
        Assert.Equal(12f, value);

        var go = new GameObject("EffectsSlider");
        var slider = go.AddComponent<Slider>();
        slider.minValue = -80f;
        slider.maxValue = 0f;
        var audioSlider = go.AddComponent<AudioSlider>();
        audioSlider.ParameterName = SoundEffectFiles.EFFECTS_PARAMETER;
        audioSlider.Mixer = mixer;
        audioSlider.VolumeSlider = slider;
        slider.value = -40f;
        // SetSliderValue pushes the slider's value to the mixer: -40 reads back as -20, while the
        // bottom of the range, -80, stays -80.
        audioSlider.SetSliderValue();
        mixer.GetFloat(SoundEffectFiles.EFFECTS_PARAMETER, out value);
        Assert.Equal(-20f, value);
        slider.value = -80f;
        audioSlider.SetSliderValue();
        mixer.GetFloat(SoundEffectFiles.EFFECTS_PARAMETER, out value);
        Assert.Equal(-80f, value);
    }

    [Fact]
    public void AudioButtonPlaysItsSoundEffect()
    {
        App.Start();
        var go = new GameObject("Back");
        var button = go.AddComponent<Button>();
        go.AddComponent<AudioButton>().FileType = SoundEffectFiles.EAudioFile.MenuBackward;
        button.onClick.Invoke();
        // PlayOneShot logs the sound effect by its enum name, MenuBackward.
        Assert.Equal("AudioSource.PlayOneShot: MenuBackward", Debug.Lines.Last());
    }

    [Fact]
    public void AudioIsLookedUpByItsId()
    {
        App.Start();
        var style = DataManager.Instance.Styles.Styles[0];
        Assert.Equal("ID_StageAudio_Contouring", style.GetStage("ID_Stage_Contouring").StageAudio.AudioID);
        Assert.All(style.GetSteps("ID_Stage_Contouring"), s => Assert.Single(s.Audio.Audio));
        Assert.Single(AudioData.Current.GetAudio("ID_Audio_TutorialTips").Audio);
        // An unknown ID gives null rather than throwing.
        Assert.Null(AudioData.Current.GetAudio("ID_Audio_Unknown"));
    }

    [Fact]
    public void AnalyticsEventsReachFacebook()
    {
        App.Start();
        Assert.Contains("FB.ActivateApp", Debug.Lines);
        // App.Start already ran 3 s, so 2.1 s more takes the loop past 5 s, when the questions
        // screen's elapsed time of 5 is sent.
        App.Run(2.1f);
        Assert.Contains("FB.LogAppEvent: Tutorial Update {UI Name=Questions Screen, Time Elapsed=5}", Debug.Lines);

        UIManager.Instance.ShowStartMenu(false, false);
        UIManager.Instance.StartMenu.ContinueLook();
        Assert.Equal("FB.LogAppEvent: Button Pressed {Button ID=Continue Look, UI Name=Welcome Back}", Debug.Lines.Last());

        IAPManager.Instance.BuyProductID(IAPManager.PurchaseID_Contouring, null, null);
        // With purchasing unavailable, buying logs a Purchase Failed event that names that reason.
        Assert.Contains(Debug.Lines, l => l.StartsWith("FB.LogAppEvent: Purchase Failed {Purchase Name=") && l.EndsWith("Failure Reason=PurchasingUnavailable}"));

        // A trial's end is sent once, and only after its start (a trial left by an earlier test ends first).
        FacebookAnalytics.TrailEnded("Menu Clicked");
        // The log is cleared after the first end so only the lines below are compared; the end
        // before any start and the repeated end log nothing.
        Debug.Lines.Clear();
        FacebookAnalytics.TrailEnded("Menu Clicked");
        FacebookAnalytics.TrialStarted("Look");
        FacebookAnalytics.TrailEnded("Complete");
        FacebookAnalytics.TrailEnded("Complete");
        Assert.Equal(new[] {
            "FB.LogAppEvent: Trial Progress {Trial Stage=Start, Trial Information=Look}",
            "FB.LogAppEvent: Trial Progress {Trial Stage=Ended, Trial Information=Complete}" }, Debug.Lines);
    }
}
