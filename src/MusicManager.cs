/*
 * Plays one clip at a time on a single audio source, replacing whatever was playing.
 */
using UnityEngine;

public class MusicManager : BasicManager<MusicManager>
{
    public AudioSource audioSource;
    public void Play(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void Stop()
    {
        audioSource.Stop();
    }


}
