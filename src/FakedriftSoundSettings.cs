/*
 * Holds an audio clip and a maximum distance, default 20.
 */
using UnityEngine;

public class FakedriftSoundSettings : MonoBehaviour
{
    public AudioClip clip;
    public float maxDistance = 20;
}
