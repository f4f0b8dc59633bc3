// Stand-in for the Unity engine's audio: an AudioSource that plays a clip for its length in game time and
// writes what it plays to the log (there is no speaker here); an AudioMixer that keeps the values set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        float _startedAt = -1f;
        bool _playing;

        public AudioClip clip { get { return _clip; } set { _clip = value; _playing = false; } }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!_playing || _clip == null) return false;
                if (loop) return true;
                return Time.time - _startedAt < _clip.length;
            }
        }
        /// <summary>The playback position in seconds.</summary>
        public float time
        {
            get { return isPlaying ? (Time.time - _startedAt) % (_clip.length > 0f ? _clip.length : 1f) : 0f; }
            set { _startedAt = Time.time - value; }
        }

        public void Play()
        {
            if (_clip == null) return;
            _playing = true;
            _startedAt = Time.time;
            Debug.Log("AudioSource.Play: " + _clip.name);
        }
        public void Stop() { _playing = false; }
        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null) Debug.Log("AudioSource.PlayOneShot: " + oneShot.name);
        }
    }

}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { _values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return _values.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}
