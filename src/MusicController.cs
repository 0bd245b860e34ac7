using UnityEngine;

public class MusicController : Singleton<MusicController>
{
    [SerializeField] private AudioSource audioSource;
    /// <summary>
    /// Each track is found by its clip name, e.g. "Combat" or "Peaceful".
    /// </summary>
    [SerializeField] private AudioClip[] tracks;

    public void PlayMusic(string name)
    {
        for (int i = 0; i < tracks.Length; i++)
        {
            if (tracks[i].name == name)
            {
                audioSource.clip = tracks[i];
                audioSource.loop = true;
                audioSource.Play();
                return;
            }
        }
    }
}
