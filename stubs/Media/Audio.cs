// Stand-in for the engine's audio (UnityEngine.AudioClip, AudioSource, AudioRolloffMode and
// UnityEngine.Audio.AudioMixer, AudioMixerGroup): records what is set; a source plays from Play
// until Stop or until its clip's length has passed in game time, unless it loops.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = lengthSamples / (float)frequency };
        /// <summary>A blank placeholder clip with a name and a length in seconds, for the host.</summary>
        public static AudioClip Placeholder(string name, float length) => new AudioClip { name = name, length = length };
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float spatialBlend { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public float maxDistance { get; set; } = 500f;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public bool isPlaying => playing && clip != null && isActiveAndEnabled && (loop || Time.time < startTime + clip.length);

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true;
            startTime = Time.time;
            if (clip != null) Engine.Echo("sound", clip.name);
        }
        public void Stop() => playing = false;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        /// <summary>The value last set; false for a parameter never set.</summary>
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object { }
}
