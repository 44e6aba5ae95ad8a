// Stand-in for UnityEngine's audio (Unity is not available here): no sound is made. AudioSource prints
// each clip it plays ("[audio] <object> plays <clip>"); AudioMixer keeps its exposed parameters'
// values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() => Print(clip);

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            Print(clip);
        }

        void Print(AudioClip c)
        {
            if (c == null) return;
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            Console.WriteLine("[audio] " + gameObject.name + " plays " + c.name);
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
