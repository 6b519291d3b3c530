// Stand-in for NGUI's NGUITools: the UI's sound volume and the playing of UI sounds on the audio
// listener's object; the project added a form that loops the sound.
using UnityEngine;

public static class NGUITools
{
    public static float soundVolume = 1f;

    public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        return PlaySound(clip, volume, pitch, false);
    }

    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch, bool loop)
    {
        volume *= soundVolume;
        if (clip == null || volume <= 0.01f)
        {
            return null;
        }
        AudioListener listener = Object.FindObjectOfType<AudioListener>();
        if (listener == null)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return null;
            }
            listener = cam.gameObject.AddComponent<AudioListener>();
        }
        AudioSource source;
        if (loop)
        {
            source = listener.gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.pitch = pitch;
            source.loop = true;
            source.Play();
            return source;
        }
        source = null;
        foreach (AudioSource s in listener.GetComponents<AudioSource>())
        {
            if (!s.loop)
            {
                source = s;
                break;
            }
        }
        if (source == null)
        {
            source = listener.gameObject.AddComponent<AudioSource>();
        }
        source.pitch = pitch;
        source.PlayOneShot(clip, volume);
        return source;
    }
}
