// Stand-in for Unity's AudioSource and AudioClip (UnityEngine) and AudioMixer, AudioMixerGroup (UnityEngine.Audio):
// the mixer holds the values the code sets and one group, Master; no sound is made. PlayOneShot writes one log line
// naming the clip when the sound is heard, and nothing when its group's mixer has Pitch 0.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            float pitch;
            if (outputAudioMixerGroup != null && outputAudioMixerGroup.audioMixer.GetFloat("Pitch", out pitch) && pitch == 0f) return;
            Debug.Log("Sound: " + clip.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> mValues = new Dictionary<string, float>();
        AudioMixerGroup mMaster;

        public bool SetFloat(string name, float value) { mValues[name] = value; return true; }

        public bool GetFloat(string name, out float value) => mValues.TryGetValue(name, out value);

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (mMaster == null) mMaster = new AudioMixerGroup { name = "Master", audioMixer = this };
            return "Master".StartsWith(subPath) ? new[] { mMaster } : new AudioMixerGroup[0];
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }
}
