/*
 * On each enable, starts the AudioSource on the root object if it is idle, scaling its volume by
 * the global music volume first.
 */
using UnityEngine;

public class F1MenuMusic : MonoBehaviour
{
    public AudioSource audioSource;

    private void OnEnable()
    {
        audioSource = base.transform.root.GetComponent<AudioSource>();
        if (!audioSource.isPlaying)
        {
            audioSource.volume = audioSource.volume * GameMaster.Instance.musicVolume;
            audioSource.Play();
        }
    }
}
