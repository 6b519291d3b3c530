/*
 * Scales the attached AudioSource by the effects volume at start; StopSound removes that
 * AudioSource entirely.
 */
using UnityEngine;

public class F1AudioSourceManager : MonoBehaviour
{
	void Start()
	{
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * GameMaster.Instance.effectsVolume;
	}
	
	public void StopSound()
	{
		if (GetComponent<AudioSource>() != null)
		{
			Destroy(GetComponent<AudioSource>());
		}
	}
}
