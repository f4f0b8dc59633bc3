/*
 * Hooks a UI Button so that each click asks the persistent sound-effect singleton to play the clip
 * selected by FileType.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AudioButton : MonoBehaviour 
{
    public SoundEffectFiles.EAudioFile FileType;

    private Button _button { get { return GetComponent<Button>(); } }

	// Use this for initialization
	public void Awake () 
    {
        _button.onClick.AddListener(PlayClip);
	}

    public void PlayClip() 
    {
        MonoSingletonPersistent<SoundEffectFiles>.Instance.PlayClip(FileType);
    }
}
