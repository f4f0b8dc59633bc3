/*
 * Persistent singleton that plays short UI sounds on its AudioSource. Awake runs the base setup
 * and maps each EAudioFile value to the clip assigned in the inspector, so PlayClip can look clips
 * up by enum. SetAudioLevel sets the source volume directly.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundEffectFiles : MonoSingletonPersistent<SoundEffectFiles> 
{
    public enum EAudioFile {
        MenuForward,
        MenuBackward,
        TipNotification
    }

    public AudioClip MenuForward;
    public AudioClip MenuBackward;
    public AudioClip TipNotification;

    public const string EFFECTS_PARAMETER = "EffectsVolume";

    private Dictionary<EAudioFile, AudioClip> _clipDictionary;

    private AudioSource _source { get { return GetComponent<AudioSource>(); } }



	void Awake() 
    {
        _awake();

        _clipDictionary = new Dictionary<EAudioFile, AudioClip>()
        {
            {EAudioFile.MenuForward,MenuForward},
            {EAudioFile.MenuBackward,MenuBackward},
            {EAudioFile.TipNotification,TipNotification},
        };
	}

    public void SetAudioLevel(float volume)
    {
        // A negative input is mirrored, so -0.5 becomes 0.5.
        if(volume<0)
        {
            volume *= -1;
        }
        _source.volume = volume;
    }

    public void PlayClip(EAudioFile file) 
    {
        // The dictionary is built in Awake, so this lookup needs Awake to have run first.
        AudioClip clip = _clipDictionary[file];
        _source.PlayOneShot(clip);
    }

}
