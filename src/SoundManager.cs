/*
 * Stores three volumes in PlayerPrefs as decibels and converts to and from the linear values the
 * setters receive; each setter saves PlayerPrefs at once, and only the main volume also reaches
 * AudioListener.volume.
 */
using UnityEngine;

/// <summary>
/// Volumes are kept in decibels in PlayerPrefs; the sliders work in linear units. The main volume
/// is applied to the AudioListener.
/// </summary>
public static class SoundManager
{
    const string MAIN_VOLUME = "mainVolume";
    const string SFX_VOLUME = "sfxVolume";
    const string MUSIC_VOLUME = "musicVolume";

    public static float mainVolume
    {
        get { return PlayerPrefs.GetFloat(MAIN_VOLUME, 0f); }
    }

    public static float sfxVolume
    {
        get { return PlayerPrefs.GetFloat(SFX_VOLUME, 0f); }
    }

    public static float musicVolume
    {
        // Music defaults to -5 dB, about 0.56 linear, while the other two default to 0 dB, which
        // is 1.
        get { return PlayerPrefs.GetFloat(MUSIC_VOLUME, -5f); }
    }

    public static float DecibelToLinear(float db)
    {
        return Mathf.Pow(10f, db / 20f);
    }

    static float LinearToDecibel(float linear)
    {
        // A linear 0.5 gives about -6.02 dB; a linear 0 gives negative infinity.
        return 20f * Mathf.Log10(linear);
    }

    public static void SetMainVolume(float linear)
    {
        PlayerPrefs.SetFloat(MAIN_VOLUME, LinearToDecibel(linear));
        PlayerPrefs.Save();
        AudioListener.volume = linear;
    }

    public static void SetSFXVolume(float linear)
    {
        PlayerPrefs.SetFloat(SFX_VOLUME, LinearToDecibel(linear));
        PlayerPrefs.Save();
    }

    public static void SetMusicVolume(float linear)
    {
        PlayerPrefs.SetFloat(MUSIC_VOLUME, LinearToDecibel(linear));
        PlayerPrefs.Save();
    }
}
