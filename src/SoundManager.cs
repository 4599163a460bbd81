/*
 * PlaySound creates its AudioSource lazily on first use, routed to the first mixer group matching
 * Master, then loads the clip by name and plays it alongside any sound still playing.
 */
using UnityEngine;

/// <summary>
/// 音效管理：在常驻的主脚本对象上用一个 AudioSource 播放 Resources/Sound 下的音效
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    private AudioSource mAudioSource;

    public void PlaySound(string name, float volume = 1f)
    {
        // Until MainScript exists, calls are dropped without creating the source, so a later call
        // tries again.
        if (mAudioSource == null)
        {
            if (MainScript.Instance == null)
            {
                return;
            }
            mAudioSource = MainScript.Instance.gameObject.AddComponent<AudioSource>();
            mAudioSource.outputAudioMixerGroup = MainScript.Instance.AudioMixers.FindMatchingGroups("Master")[0];
        }

        AudioClip clip = Resources.Load<AudioClip>("Sound/" + name);
        if (clip == null)
        {
            Debug.LogWarningFormat("SoundManager: 找不到音效[{0}]", name);
            return;
        }
        mAudioSource.PlayOneShot(clip, volume);
    }
}
