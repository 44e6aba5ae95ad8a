// Stand-in for UnityEngine's audio (Unity is not available here): no sound is made. AudioSource prints
// each clip it plays ("[audio] <object> plays <clip>") and tracks how long it plays; AudioMixer keeps
// its exposed parameters' values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        int samples;
        int frequency;

        /// <summary>Length in seconds.</summary>
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        // Real time (Time.realtimeSinceStartup) until which something plays.
        float playingUntil;

        public bool isPlaying => Time.realtimeSinceStartup < playingUntil;

        public void Play()
        {
            if (!Audible(clip)) return;
            playingUntil = loop ? float.PositiveInfinity : End(clip);
        }

        /// <summary>Plays the clip on top of whatever this source plays (volumeScale scales volume).</summary>
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!Audible(clip)) return;
            playingUntil = Math.Max(playingUntil, End(clip));
        }

        public void Stop() => playingUntil = 0f;

        float End(AudioClip c) => Time.realtimeSinceStartup + c.length / Math.Max(Math.Abs(pitch), 1e-6f);

        bool Audible(AudioClip c)
        {
            if (c == null) return false;
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            Console.WriteLine("[audio] " + gameObject.name + " plays " + c.name + (mute ? " (muted)" : ""));
            return true;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer's exposed parameters by name; a parameter reads back only once it was set.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
    }
}
