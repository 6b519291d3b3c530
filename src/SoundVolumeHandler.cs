/*
 * Scales the attached AudioSource volume once at start by the effects or music setting, e.g. 0.8 ×
 * 0.5 gives 0.4.
 */
using UnityEngine;



public class SoundVolumeHandler : MonoBehaviour
{
    public enum SoundType { SOUND, MUSIC } ;



    public SoundType type;

    void Start()
    {
        GetComponent<AudioSource>().volume *= (type == SoundType.SOUND) ? GameMaster.Instance.effectsVolume : GameMaster.Instance.musicVolume;
    }
}
