/*
 * Copies the stored music and effects volumes into the sibling Race_Audio when the component
 * starts.
 */
using UnityEngine;

using RacingGameKit;

public class F1RaceMusicManager : MonoBehaviour
{
	RacingGameKit.Race_Audio raceAudio;
	
	void Start()
	{
		raceAudio = GetComponent<Race_Audio>();
		raceAudio.BackgroundMusicVolume = GameMaster.Instance.musicVolume;
		raceAudio.EffectsSoundVolume = GameMaster.Instance.effectsVolume;
	}
}
