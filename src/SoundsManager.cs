using UnityEngine;

/// <summary>
/// Plays one-shot sounds where they happen and starts the background music.
/// </summary>
public class SoundsManager : PersistentSingleton<SoundsManager>
{
    // BackgroundMusic copies it into the music every frame.
    public float MusicVolume = 1f;
    protected AudioSource _backgroundMusic;

    public void PlayBackgroundMusic(AudioSource musicAudioSource)
    {
        _backgroundMusic = musicAudioSource;
        _backgroundMusic.Play();
    }

    // A temporary source at the given place plays the clip once and goes when it ends.
    public void PlaySound(AudioClip sfx, Vector3 location)
    {
        GameObject temporaryAudioHost = new GameObject("TempAudio");
        temporaryAudioHost.transform.position = location;
        AudioSource audioSource = temporaryAudioHost.AddComponent<AudioSource>();
        audioSource.clip = sfx;
        audioSource.Play();
        Destroy(temporaryAudioHost, sfx.length);
    }
}
