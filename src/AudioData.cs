using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AudioData
{
    #region -- singleton --

    //since this class isnt sitting on a game object we are going to use a singleton set up
    public static AudioData Current;
    #endregion

    //each SO represents a certian section of audio so far
    //	-Stage
    //	-Step
    //	-Misc
    public AudioDataAsset StageAudio;
    public AudioDataAsset StepAudio;
    public AudioDataAsset MiscAudio;

    //internal dictionary used to load the audio in faster
    Dictionary<string, AudioDataItem> _audio;

    /// <summary>
    /// Current is set only after every asset has loaded. A duplicate AudioID throws from Add, and
    /// Current then stays unset.
    /// </summary>
    public void LoadAudio()
    {
        _audio = new Dictionary<string, AudioDataItem>();
        _loadAudioData(StageAudio.Data);
        _loadAudioData(StepAudio.Data);
        _loadAudioData(MiscAudio.Data);

        Current = this;
    }

    private void _loadAudioData(AudioDataItem[] toLoad)
    {
        for (int i = 0; i < toLoad.Length; i++)
        {
            _audio.Add(toLoad[i].AudioID, toLoad[i]);
        }
    }

	/// <summary>
	/// Returns null for an unknown ID.
	/// </summary>
	public AudioDataItem GetAudio(string id)
	{
        AudioDataItem ret;
        _audio.TryGetValue(id, out ret);
        return ret;
	}
}
