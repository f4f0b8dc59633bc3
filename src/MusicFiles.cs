/*
 * Persistent singleton owning the music AudioSource. SetAudioLevel writes the saved music volume
 * divided by _divisor into the mixer's MusicVolume parameter, so a saved -20 becomes -5.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicFiles : MonoSingletonPersistent<MusicFiles> 
{
    public const string MUSIC_PARAMETER = "MusicVolume";

    private AudioSource _source { get { return GetComponent<AudioSource>(); } }
    private int _divisor = 4;

	void Awake() 
    {
        _awake();
	}

    public void SetAudioLevel() {

        _source.outputAudioMixerGroup.audioMixer.SetFloat(MUSIC_PARAMETER, UserData.Current.Data.MusicVolume / _divisor);
    }

}
