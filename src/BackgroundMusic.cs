/*
 * Plays one looping 2D music clip. Start adds and sets up an AudioSource on this object and passes
 * it to SoundsManager, and Update copies SoundsManager's MusicVolume onto it every frame, so
 * volume changes take effect at once.
 */
using UnityEngine;

public class BackgroundMusic : PersistentHumbleSingleton<BackgroundMusic>
{

    public AudioClip SoundClip;
    protected AudioSource _source;
    /// <summary>
    /// Usual Start method
    /// </summary>
    protected virtual void Start()
    {
        _source = gameObject.AddComponent<AudioSource>();
        _source.playOnAwake = false;
        _source.spatialBlend = 0f; // 2D sound
        _source.rolloffMode = AudioRolloffMode.Logarithmic;
        _source.loop = true;

        _source.clip = SoundClip;
        PersistentSingleton<SoundsManager>.Instance.PlayBackgroundMusic(_source);
    }

    private void Update()
    {
        _source.volume = PersistentSingleton<SoundsManager>.Instance.MusicVolume;
    }

}
