// Stand-in for Unity's AudioSource and AudioClip (UnityEngine) and AudioMixer (UnityEngine.Audio):
// they hold what the code sets and remember what was played; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length => 0f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        /// <summary>True from Play until Stop (placeholder clips have no length).</summary>
        public bool isPlaying;
        /// <summary>The clip last given to PlayOneShot.</summary>
        public AudioClip LastOneShot;

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { LastOneShot = clip; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> mValues = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { mValues[name] = value; return true; }

        public bool GetFloat(string name, out float value) => mValues.TryGetValue(name, out value);

        public bool ClearFloat(string name) => mValues.Remove(name);
    }
}
