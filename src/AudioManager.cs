using UnityEngine;

/// <summary>
/// Keeps the master, sound effect and music volumes (0 to 1) in PlayerPrefs. Sound effects play
/// at master times SFX volume, the music at master times music volume.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource music;

    void Awake()
    {
        setMusicLevel();
    }

    public float getMasterVolume()
    {
        return PlayerPrefs.GetFloat("masterVolume", 1);
    }

    public void setMasterVolume(float volume)
    {
        PlayerPrefs.SetFloat("masterVolume", volume);
        setMusicLevel();
    }

    public float getSFXVolume()
    {
        return PlayerPrefs.GetFloat("sfxVolume", 1);
    }

    public void setSFXVolume(float volume)
    {
        PlayerPrefs.SetFloat("sfxVolume", volume);
    }

    public float getMusicVolume()
    {
        return PlayerPrefs.GetFloat("musicVolume", 1);
    }

    public void setMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat("musicVolume", volume);
        setMusicLevel();
    }

    /// <summary>
    /// The volume sound effects play at.
    /// </summary>
    public static float getEffectsLevel()
    {
        return PlayerPrefs.GetFloat("masterVolume", 1) * PlayerPrefs.GetFloat("sfxVolume", 1);
    }

    void setMusicLevel()
    {
        if (music != null)
        {
            music.volume = getMasterVolume() * getMusicVolume();
        }
    }
}
