/*
 * Plays one randomly picked clip from sound at half the NGUI sound volume, and on Start if
 * playOnAwake is set.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    public AudioClip[] sound;
    public bool playOnAwake;

    void Start()
    {
        if (playOnAwake)
        {
            Play();
        }
    }

    public void Play()
    {
        NGUITools.PlaySound(sound[Random.Range(0, sound.Length)], NGUITools.soundVolume / 2);
    }

}
