// Stand-in for Unity's AudioSource and AudioClip (UnityEngine) and AudioMixer (UnityEngine.Audio):
// the mixer holds the values the code sets; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> mValues = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { mValues[name] = value; return true; }

        public bool GetFloat(string name, out float value) => mValues.TryGetValue(name, out value);
    }
}
