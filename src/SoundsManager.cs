/*
 * Plays one-shot clips through one shared source; a null clip is ignored.
 */
using UnityEngine;

public class SoundsManager : Singleton<SoundsManager>
{
    [SerializeField] private AudioSource audioSource;

    public void PlaySoundClip(AudioClip clip)
    {
        if (clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
