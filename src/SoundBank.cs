/*
 * Holds the race audio clips, mostly as arrays of variants. In Awake, if DirectorUp._soundbank is
 * set, every clip field is replaced with that bank's references. Each array that is then still
 * empty is swapped for a one-element array holding silence, so reading element 0 finds a clip even
 * from an empty bank. The single clips bip, finalBip and publicAmbient get no such padding.
 */
using UnityEngine;

public class SoundBank : MonoBehaviour
{
	public AudioClip[] countDown;
	public AudioClip[] go;
	public AudioClip bip;
	public AudioClip finalBip;
	public AudioClip[] hurryUp;
	public AudioClip[] publicStart;
	public AudioClip publicAmbient;
	public AudioClip[] startEngine;
	public AudioClip[] publicImpact;
	public AudioClip[] carImpact;
	public AudioClip[] carImpactRoad;
	public AudioClip[] carImpactGrass;
	public AudioClip[] carImpactSnow;
	public AudioClip[] carImpactSand;
	public AudioClip[] carImpactGlass;
	public AudioClip[] carFall;
	public AudioClip[] finalLap;
	public AudioClip[] endRace;
	public AudioClip[] winner;
	public AudioClip[] welcome;
	public AudioClip[] timeOut;
	public AudioClip[] firstPlayerImpact;
	/// <summary>
	/// Hidden from the Inspector, so its value normally comes from the copy in Awake; if no bank is
	/// copied, the padded arrays hold whatever this field already contains.
	/// </summary>
	[HideInInspector] public AudioClip silence;

	/// <summary>
	/// Set once the copy is done, so the bank is copied at most once per instance.
	/// </summary>
	private bool alreadyUpdated = false;

	private void Awake()
	{
		/************  UPDATING SOUNDBANK FROM DIRECTOR UP IF THERE IS A BUNDLE  **************/
		if ( DirectorUp._soundbank != null && !alreadyUpdated )
		{	
			// Arrays are reference types, so these assignments share the bank's arrays rather than
			// copying their contents.
			countDown = DirectorUp._soundbank.countDown;
			go = DirectorUp._soundbank.go;
			bip = DirectorUp._soundbank.bip;
			finalBip = DirectorUp._soundbank.finalBip;
			hurryUp = DirectorUp._soundbank.hurryUp;
			publicStart = DirectorUp._soundbank.publicStart;
			publicAmbient = DirectorUp._soundbank.publicAmbient;
			startEngine = DirectorUp._soundbank.startEngine;
			publicImpact =  DirectorUp._soundbank.publicImpact;
			carImpact = DirectorUp._soundbank.carImpact;
			carImpactRoad = DirectorUp._soundbank.carImpactRoad;
			carImpactGrass = DirectorUp._soundbank.carImpactGrass;
			carImpactSnow = DirectorUp._soundbank.carImpactSnow;
			carImpactSand = DirectorUp._soundbank.carImpactSand;
			carImpactGlass = DirectorUp._soundbank.carImpactGlass;
			carFall = DirectorUp._soundbank.carFall;
			finalLap = DirectorUp._soundbank.finalLap;
			endRace = DirectorUp._soundbank.endRace;
			winner = DirectorUp._soundbank.winner;
			welcome = DirectorUp._soundbank.welcome;
			timeOut= DirectorUp._soundbank.timeOut;
			firstPlayerImpact = DirectorUp._soundbank.firstPlayerImpact;
			// Copying silence as well means the padding below uses the bank's silent clip whenever
			// a bank was loaded.
			silence= DirectorUp._soundbank.silence;

			alreadyUpdated = true;
		}

		/*****  Checking if soundbank is empty -> copy a new silent one  ******/

		if (countDown.Length == 0)
		{
			// An empty countDown becomes a new array of Length 1 whose only entry is silence;
			// making a new array leaves any array shared with DirectorUp._soundbank unchanged.
			countDown = new AudioClip[1] { silence };
		}

		if (go.Length == 0)
		{
			go = new AudioClip[1] { silence };
		}

		if (hurryUp.Length == 0)
		{
			hurryUp = new AudioClip[1] { silence };
		}

		if (publicStart.Length == 0)
		{
			publicStart = new AudioClip[1] { silence };
		}

		if (startEngine.Length == 0)
		{
			startEngine = new AudioClip[1] { silence };
		}

		if (publicImpact.Length == 0)
		{
			publicImpact = new AudioClip[1] { silence };
		}

		if (carImpact.Length == 0)
		{
			carImpact = new AudioClip[1] { silence };
		}

		if (carImpactRoad.Length == 0)
		{
			carImpactRoad = new AudioClip[1] { silence };
		}

		if (carImpactGrass.Length == 0)
		{
			carImpactGrass = new AudioClip[1] { silence };
		}

		if (carImpactSnow.Length == 0)
		{
			carImpactSnow = new AudioClip[1] { silence };
		}

		if (carImpactSand.Length == 0)
		{
			carImpactSand = new AudioClip[1] { silence };
		}

		if (carImpactGlass.Length == 0)
		{
			carImpactGlass = new AudioClip[1] { silence };
		}

		if (carFall.Length == 0)
		{
			carFall = new AudioClip[1] { silence };
		}

		if (finalLap.Length == 0)
		{
			finalLap = new AudioClip[1] { silence };
		}

		if (endRace.Length == 0)
		{
			endRace = new AudioClip[1] { silence };
		}

		if (winner.Length == 0)
		{
			winner = new AudioClip[1] { silence };
		}

		if (welcome.Length == 0)
		{
			welcome = new AudioClip[1] { silence };
		}

		if (timeOut.Length == 0)
		{
			timeOut = new AudioClip[1] { silence };
		}

		if (firstPlayerImpact.Length == 0)
		{
			// The same rule holds for every array field down to this last one: only a Length of 0
			// triggers padding, and an array that already has clips is kept as it is.
			firstPlayerImpact = new AudioClip[1] { silence };
		}
	}
}
