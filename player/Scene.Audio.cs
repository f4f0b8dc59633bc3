// The player's part of the Unity scene for audio: the clip names the audio assets would hold, the music
// source's mixer group (the settings screen's mixer), and the sound effect on the menu buttons.
using UnityEngine;
using UnityEngine.Audio;

public static partial class Scene
{
    static void _setUpAudio()
    {
        var audio = Get<DataManager>().Audio;
        foreach (var asset in new[] { audio.StageAudio, audio.StepAudio, audio.MiscAudio })
            foreach (var item in asset.Data)
                for (int i = 0; i < item.Audio.Length; i++)
                    item.Audio[i].name = item.AudioID + (item.Audio.Length > 1 ? "_" + i : "");

        var ui = Get<UIManager>();
        Get<MusicFiles>().GetComponent<AudioSource>().outputAudioMixerGroup = new AudioMixerGroup { name = "Music", audioMixer = ui.UserSettings.Mixer };

        ui.StartMenu.ContinueBtn.gameObject.AddComponent<AudioButton>().FileType = SoundEffectFiles.EAudioFile.MenuForward;
        ui.StageOverview.PreviousBtn.gameObject.AddComponent<AudioButton>().FileType = SoundEffectFiles.EAudioFile.MenuBackward;
    }
}
