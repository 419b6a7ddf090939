using UnityEngine;

/// <summary>
/// 音效管理. Plays the race's sound effects: each sound is a GameObject with an AudioSource, made where
/// the sound is (3D) or with no place (2D), which the caller may parent to what makes the sound.
/// The volume is scaled by the sound setting (PlayerPrefs "SoundSetting" and "SoundVolume", as the
/// settings screen saves them); with sound off the sources play muted.
/// </summary>
public class SoundManager
{
    public static SoundManager intance = new SoundManager();

    /// <summary>How long a sound that does not loop lives when no time is given.</summary>
    private const float ONE_SHOT_TIME = 3f;

    /// <summary>
    /// Plays clip at position. A sound given a time is removed after that time; one that loops and
    /// has no time plays until the caller destroys it; any other is removed after ONE_SHOT_TIME.
    /// </summary>
    public GameObject Play3DAudioClip(AudioClip clip, Vector3 position, float volume = 1f, bool loop = false, float time = 0f)
    {
        GameObject go = Play(clip, volume, loop, time);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Plays clip where the listener is, with the same lifetime rules as Play3DAudioClip.
    /// </summary>
    public GameObject Play2DAudioClip(AudioClip clip, float volume, bool loop)
    {
        return Play(clip, volume, loop, 0f);
    }

    private GameObject Play(AudioClip clip, float volume, bool loop, float time)
    {
        GameObject go = new GameObject("Sound_" + (clip != null ? clip.name : "None"));
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        bool soundOn;
        if (!bool.TryParse(PlayerPrefs.GetString("SoundSetting", "True"), out soundOn))
        {
            soundOn = true;
        }
        source.volume = volume * PlayerPrefs.GetFloat("SoundVolume", 0.5f);
        source.mute = !soundOn;
        source.Play();
        if (time > 0f)
        {
            Object.Destroy(go, time);
        }
        else if (!loop)
        {
            Object.Destroy(go, ONE_SHOT_TIME);
        }
        return go;
    }
}
