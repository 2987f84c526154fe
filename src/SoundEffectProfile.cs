using UnityEngine;

/// <summary>
/// A sound effect asset: plays its clip through a given AudioSource or through its own, at the
/// sound effect volume.
/// </summary>
public class SoundEffectProfile : ScriptableObject
{
    public AudioClip clip;
    [Range(0, 1)] public float volume = 1f;

    // Made on first use, since an asset holds no scene object of its own.
    AudioSource ownSource;

    public void Play()
    {
        Play(1f);
    }

    public void Play(float pitch)
    {
        if (ownSource == null)
        {
            ownSource = new GameObject(name).AddComponent<AudioSource>();
        }
        ownSource.pitch = pitch;
        ownSource.PlayOneShot(clip, volume * AudioManager.getEffectsLevel());
    }

    public void Play(AudioSource source)
    {
        source.PlayOneShot(clip, volume * AudioManager.getEffectsLevel());
    }
}
