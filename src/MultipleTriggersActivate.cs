/*
 * Plays sounds and particle effects when a racer collider on the "AI" layer enters this trigger
 * and passes the chosen detection rule. Start caches the AudioSource and its volume, and each play
 * scales that volume by the game's effects volume; with no source, NGUITools plays the clip
 * instead. Unless overlap is allowed, each sound group is locked by a flag that an Invoke clears
 * one second after its first clip's length.
 */
using UnityEngine;
using UnityEngine.Events;
using RacingGameKit;

public class MultipleTriggersActivate : MonoBehaviour {
	public enum DetectionType{
		PLAYERS,
		FIRSTCAR,
		FIRSTCAR_PLAYER
	}
	public DetectionType detectionType;

	public ParticleSystem[] particles;
	public AudioClip[] primarySound;
	public AudioClip[] secondarySound;
	public bool soundOverlap;

	bool soundIsPlaying;
	bool secondSoundIsPlaying;
	AudioSource source;
	float baseVolume = 1f;
	Racer_Register register;

	bool doIt;

	void Start(){
		source = gameObject.GetComponent<AudioSource>();
		if (source != null)
			baseVolume = source.volume;
	}

	void OnTriggerEnter(Collider other) {
		// Racer data comes from the root object's Racer_Register, and racers already finished
		// never trigger anything.
		if(other.gameObject.layer == LayerMask.NameToLayer("AI")){
			doIt = false;
			switch (detectionType) {
			case DetectionType.FIRSTCAR:
				register = other.transform.root.GetComponent<Racer_Register>();
				if (register && !register.IsRacerFinished) {
					if (register.RacerStanding == 1)
						doIt = true;
				}
				break;
			case DetectionType.PLAYERS:
				register = other.transform.root.GetComponent<Racer_Register>();
				// A racer counts as a player when its root object's name contains "Human".
				if (register &&  !register.IsRacerFinished &&  other.transform.root.gameObject.name.Contains("Human")) {
					doIt = true;
				}
				break;
			case DetectionType.FIRSTCAR_PLAYER:
				register = other.transform.root.GetComponent<Racer_Register>();
				if (register && !register.IsRacerFinished) {
					if (register.RacerStanding == 1 &&  other.transform.root.gameObject.name.Contains("Human"))
						doIt = true;
				}
				break;
			}
			if (doIt) {
				if(soundOverlap){
					PlayPrimarySound();
					PlaySecondarySound();
				}else{
					if (!soundIsPlaying) {
						PlayPrimarySound();
						soundIsPlaying = true;
						// The lock uses the first clip's length even when a different random clip
						// played: a 2-second first clip keeps the group locked for 3 seconds.
						Invoke ("CanPlaySoundAgain", ((primarySound.Length > 0 && primarySound [0] != null ? primarySound [0].length : 0) + 1));
					}
					if (secondarySound.Length > 0) {
						if (!secondSoundIsPlaying) {
							PlaySecondarySound();
							secondSoundIsPlaying = true;
							Invoke ("CanPlaySecondarySoundAgain", (secondarySound [0].length + 1));
						}
					}
				}
				if (particles.Length > 0) {
					for (int i = 0; i < particles.Length; i++) {
						if (particles [i] != null) {
							particles [i].Play ();
						}
					}
				}
			}	
		}
	}



	void CanPlaySoundAgain(){
		soundIsPlaying = false;
	}
	

	void CanPlaySecondarySoundAgain(){
		secondSoundIsPlaying = false;
	}

	void PlayPrimarySound(){
		if (primarySound.Length > 0) {
			AudioClip clip;
			// The integer overload of Random.Range excludes its upper bound, so any index from 0
			// to Length-1 can be picked.
			clip = primarySound [Random.Range (0, primarySound.Length)];
			if (clip != null) {
				if (source != null) {
					// Setting the volume before every play picks up changes to the effects volume.
					source.volume = baseVolume * GameMaster.Instance.effectsVolume;
					source.PlayOneShot (clip);
				} else {
					NGUITools.PlaySound (clip, GameMaster.Instance.effectsVolume);
				}
			}
		}
	}


	void PlaySecondarySound(){
		if (secondarySound.Length > 0) {
			if (source != null) {
				source.volume = baseVolume * GameMaster.Instance.effectsVolume;
				source.PlayOneShot (secondarySound [Random.Range (0, secondarySound.Length)]);
			} else {
				NGUITools.PlaySound (secondarySound [Random.Range (0, secondarySound.Length)], GameMaster.Instance.effectsVolume);
			}
		}
	}

}
