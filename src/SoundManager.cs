/*
 * Each play loads the named clip from Resources/Sound and returns quietly when there is none. It
 * creates the shared AudioSource on first use and plays with PlayOneShot, so clips overlap instead
 * of cutting each other off. Audio and voice take the same path.
 */
using UnityEngine;

/// <summary>
/// Plays the clips under Resources/Sound on one AudioSource that is kept across level loads.
/// </summary>
public static class SoundManager
{
    private const string BtnClickSnd = "btn_click";

    private static AudioSource source;

    public static void PlayAudio(string name)
    {
        Play(name);
    }

    public static void PlayVoice(string name)
    {
        Play(name);
    }

    public static void PlayBtnClickSnd()
    {
        Play(BtnClickSnd);
    }

    private static void Play(string name)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sound/" + name);
        if (clip == null)
        {
            return;
        }
        if (source == null)
        {
            GameObject go = new GameObject("SoundManager");
            Object.DontDestroyOnLoad(go);
            source = go.AddComponent<AudioSource>();
        }
        source.PlayOneShot(clip);
    }
}
