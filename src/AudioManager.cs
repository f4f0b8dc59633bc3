/*
 * Plays clips one at a time through the required AudioSource from one queue, remembering the layer
 * each clip was queued under. Play appends clips and starts playback when nothing is playing or
 * waiting. _playAudio waits the pause, plays the clip, waits it out and calls _nextTrack, which
 * takes the head of the queue. Clearing a layer drops that layer's clips from the queue.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoSingletonPersistent<AudioManager> {
    public const string LAYER_DEFAULT = "Default";
    public const string LAYER_MANNEQUIN_GROUP = "MannequinGroup";
    public const string LAYER_MANNEQUIN_FEATURE = "MannequinFeature";
    public const string LAYER_TUTORIAL_STAGE = "TutorialStage";

    public const string VOICE_PARAMETER = "VoiceVolume";

    AudioSource _audioSource;

    /// <summary>
    /// Shared by every queued clip: the coroutine reads it when a track starts, so the pause from
    /// the latest Play also applies to earlier clips still in the queue.
    /// </summary>
    float _pauseTime;

	LinkedList<AudioClip> _masterQueue;
    Dictionary<string, List<AudioClip>> _audioGroups;
    IEnumerator _coroutine;
    /// <summary>
    /// True while _playAudio is in its pause before playing, so a new Play call doesn't start a
    /// second track then.
    /// </summary>
    bool waitingToPlay = false;

    public bool IsPlaying
    {
        get { return _audioSource.isPlaying; }
    }

    void Awake()
    {
        _awake();
        _audioSource = this.GetComponent<AudioSource>();

        _masterQueue = new LinkedList<AudioClip>();
        _audioGroups = new Dictionary<string, List<AudioClip>>();
    }

    public void SetAudioLevel(float volume)
    {
        // Negative input is flipped, so -0.5 gives a volume of 0.5.
        if (volume < 0)
        {
            volume *= -1;
        }
        _audioSource.volume = volume;
    }

    public void Play(AudioClip[] toPlay, string layer = LAYER_DEFAULT, AudioClear clear = AudioClear.none, float pause = 0f)
    {
        _clear(layer, clear);
        _pauseTime = pause;

        if (!_audioGroups.ContainsKey(layer))
        {
            _audioGroups.Add(layer, new List<AudioClip>());
        }

        for (int i = 0; i < toPlay.Length; i++)
        {
            if(toPlay[i] != null)
            {
                _audioGroups[layer].Add(toPlay[i]);
                _masterQueue.AddLast(toPlay[i]);
            }
        }

        if (!_audioSource.isPlaying && !waitingToPlay)
        {
            _nextTrack();
        }
    }

    public void Play(AudioClip toPlay, string layer, AudioClear clear, float pause = 0f)
    {
        Play(new AudioClip[] { toPlay }, layer, clear, pause);
    }

    public void Clear(string layer, AudioClear clear)
    {
        _clear(layer, clear);
    }

    void _nextTrack()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }
        if(_masterQueue.Count > 0)
        {
            _audioSource.clip = _masterQueue.First.Value;
            _masterQueue.RemoveFirst();
            _coroutine = _playAudio();
            StartCoroutine(_coroutine);
        }
        
    }

    void _clear(string layer, AudioClear clear)
    {
        switch (clear)
        {
            case AudioClear.none:
                break;
            case AudioClear.layer:
                _clearLayer(layer);
                break;
            case AudioClear.all:
                _clearAll();
                break;
        }       
    }

    void _clearAll()
    {
        var keys = _audioGroups.Keys.ToArray<string>();
        for (int i = 0; i < keys.Length; i++)
        {
            _clearLayer(keys[i]);
        }
    }

    void _clearLayer(string layer)
    {
        if (_audioGroups.ContainsKey(layer))
        {
            for (int i = 0; i < _audioGroups[layer].Count; i++)
            {
                // Stops playback only when the source's current clip is one of this layer's;
                // afterwards nothing starts the next queued clip until Play is called again.
                if (_audioSource.clip == _audioGroups[layer][i])
                {
                    _audioSource.Stop();
                    StopCoroutine(_coroutine);
                    waitingToPlay = false;
                }

                _masterQueue.Remove(_audioGroups[layer][i]);
            }

            _audioGroups[layer] = new List<AudioClip>();
        }
    }

    IEnumerator _playAudio()
    {
        waitingToPlay = true;
        yield return new WaitForSeconds(_pauseTime);
        _audioSource.Play();
        waitingToPlay = false;
        // Waits what is left of the clip, e.g. a 3 s clip started at time 0 waits 3 s before
        // advancing.
        yield return new WaitForSeconds(_audioSource.clip.length - _audioSource.time);
        _nextTrack();

    }
}
