/*
 * Fills the time-trial results screen and updates the stored best times on GameMaster, branching
 * on game type. Activate is the single entry point: it caches the GameMaster and GameManager
 * singletons, shows basicContainer and then takes one of three branches. RALLY and NASCAR keep
 * whichever stored or current lap set has the lower total; F1 keeps the lower time for each lap;
 * other types only display per-track times from GameManager. Each branch then writes lap or track
 * labels, per-lap differences where they exist, and the total into totalTimeSeconds and totalTime.
 * The record slot is one of timeTrial1..timeTrial10, picked by Cup.numTrack or by Cup.difficulty.
 */
using UnityEngine;

public class TimeTrialLeaderBoard : MonoBehaviour {

	public GameObject basicContainer;
	public UILabel[] basicRaceNames;
	public UILabel[] basicRaceTimes;
	public UILabel[] bestTime;
	public GameObject worldContainer;
	public UILabel[] worldRaceNames;
	public UILabel[] worldRaceTimes;
	public UILabel totalTime;
	public UITexture positionTexture;

	GameManager gameManager;
	GameMaster gameMaster;

	public float totalTimeSeconds;

	/// <summary>
	/// Scratch array; in the RALLY/NASCAR branch it holds a per-run copy of the stored record.
	/// </summary>
	float[] auxTimes;

	public void Activate()
	{
		gameMaster = GameMaster.Instance;
		gameManager = GameManager.Instance;
		basicContainer.SetActive (true);
		if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) 
		{			
			// numTrack picks the record slot 0..9 (timeTrial1..timeTrial10). Any other value
			// matches no case, so auxTimes stays all zeros.
			int aux = gameManager.Cup.numTrack;
			// The new array is sized to the current run, so each stored record array needs at
			// least that many entries.
			auxTimes = new float[gameMaster.timeTrialActual.Length];
			for(int i = 0; i < gameMaster.timeTrialActual.Length; ++i)
			{
				switch(aux)
				{
				case 0:
					auxTimes [i] = gameMaster.timeTrial1 [i];
					break;
				case 1:
					auxTimes [i] = gameMaster.timeTrial2 [i];
					break;
				case 2:
					auxTimes [i] = gameMaster.timeTrial3 [i];
					break;
				case 3:
					auxTimes [i] = gameMaster.timeTrial4 [i];
					break;
				case 4:
					auxTimes [i] = gameMaster.timeTrial5 [i];
					break;
				case 5:
					auxTimes [i] = gameMaster.timeTrial6 [i];
					break;
				case 6:
					auxTimes [i] = gameMaster.timeTrial7 [i];
					break;
				case 7:
					auxTimes [i] = gameMaster.timeTrial8 [i];
					break;
				case 8:
					auxTimes [i] = gameMaster.timeTrial9 [i];
					break;
				case 9:
					auxTimes [i] = gameMaster.timeTrial10 [i];
					break;
				}
			}
			// condition true means the current run becomes the record. The stored run is kept only
			// when both totals are positive and the stored total is lower; a zero total means no
			// stored record yet. Example: stored 180 s against current 185 s keeps the stored
			// laps, while a stored total of 0 takes the current laps.
			bool condition = true;
			float aux2 = 0;
			float aux3 = 0;
			for (int i = 0; i < gameMaster.timeTrialActual.Length; ++i) 
			{
				aux2 += auxTimes[i];
				aux3 += gameMaster.timeTrialActual[i];
			}
			if (aux2 < aux3 && aux2 > 0 && aux3 > 0) 
			{
				condition = false;
			}
			if(condition)
			{
				switch(aux)
				{
				case 0:
					// This assigns the timeTrialActual array itself, so afterwards the slot and
					// timeTrialActual refer to the same array.
					gameMaster.timeTrial1 = gameMaster.timeTrialActual;
					break;
				case 1:
					gameMaster.timeTrial2 = gameMaster.timeTrialActual;
					break;
				case 2:
					gameMaster.timeTrial3 = gameMaster.timeTrialActual;
					break;
				case 3:
					gameMaster.timeTrial4 = gameMaster.timeTrialActual;
					break;
				case 4:
					gameMaster.timeTrial5 = gameMaster.timeTrialActual;
					break;
				case 5:
					gameMaster.timeTrial6 = gameMaster.timeTrialActual;
					break;
				case 6:
					gameMaster.timeTrial7 = gameMaster.timeTrialActual;
					break;
				case 7:
					gameMaster.timeTrial8 = gameMaster.timeTrialActual;
					break;
				case 8:
					gameMaster.timeTrial9 = gameMaster.timeTrialActual;
					break;
				case 9:
					gameMaster.timeTrial10 = gameMaster.timeTrialActual;
					break;
				}
			}
			else
			{
				switch(aux)
				{
				case 0:
					// Stores the fresh copy, whose values equal the previous record.
					gameMaster.timeTrial1 = auxTimes;
					break;
				case 1:
					gameMaster.timeTrial2 = auxTimes;
					break;
				case 2:
					gameMaster.timeTrial3 = auxTimes;
					break;
				case 3:
					gameMaster.timeTrial4 = auxTimes;
					break;
				case 4:
					gameMaster.timeTrial5 = auxTimes;
					break;
				case 5:
					gameMaster.timeTrial6 = auxTimes;
					break;
				case 6:
					gameMaster.timeTrial7 = auxTimes;
					break;
				case 7:
					gameMaster.timeTrial8 = auxTimes;
					break;
				case 8:
					gameMaster.timeTrial9 = auxTimes;
					break;
				case 9:
					gameMaster.timeTrial10 = auxTimes;
					break;
				}
			}

			OnScreenLog.Add("RALLY TimeTrialLeaderboard: updated game master data");

			// One row per lap. Rows past the lap count are hidden, the time label through its
			// parent object.
			for(int i = 0; i < basicRaceNames.Length; ++i)
			{
				if(i < gameMaster.timeTrialActual.Length)
				{
					int lapNumber = i + 1;
					float lapTime = 0;

					basicRaceNames [i].text = Localization.instance.Get ("LABEL_LAP") + " " + lapNumber.ToString ();
					lapTime = gameMaster.timeTrialActual [i];
					basicRaceTimes [i].text = gameManager.FormatTime (lapTime, true, 3, false);
				}
				else
				{
					basicRaceNames [i].gameObject.SetActive (false);
					basicRaceTimes [i].transform.parent.gameObject.SetActive (false);
				}
			}
			// timeTrialDifference needs at least as many entries as timeTrialActual. A positive
			// difference shows red with "+", a negative one green with "-", and zero leaves the
			// label empty.
			for(int i = 0; i < bestTime.Length; ++i) 
			{
				if (i < gameMaster.timeTrialActual.Length) {
					bestTime[i].text = "";
					if (gameMaster.timeTrialDifference [i] > 0) 
					{
						bestTime [i].text = (gameMaster.timeTrialDifference [i] > 0) ? "+ " : "- ";
						bestTime [i].text += gameManager.FormatTime (Mathf.Abs (gameMaster.timeTrialDifference [i]), true, 3, false);
						bestTime [i].color = Color.red;
					} 
					else if(gameMaster.timeTrialDifference [i] < 0)
					{
						bestTime [i].text = (gameMaster.timeTrialDifference [i] > 0) ? "+ " : "- ";
						bestTime [i].text += gameManager.FormatTime (Mathf.Abs (gameMaster.timeTrialDifference [i]), true, 3, false);
						bestTime [i].color = Color.green;
					}
				}
			}
			// The total adds only the first three laps, so timeTrialActual needs at least three
			// entries here.
			float aux4 = gameMaster.timeTrialActual[0] + gameMaster.timeTrialActual[1] + gameMaster.timeTrialActual[2];
			totalTimeSeconds = aux4;
			totalTime.text = gameManager.FormatTime (totalTimeSeconds, true, 3, false);
		}
		else if (gameMaster.gameType == GameType.F1) 
		{			
			// The F1 slot comes from the cup difficulty cast to int, not from numTrack.
			int aux = (int)gameManager.Cup.difficulty;

			// Keeps the minimum for each lap in the stored array. A lap is replaced when the
			// current time is lower or the stored value is zero or negative, meaning no record.
			// Example: stored 62.0 and current 60.5 gives 60.5, and stored 0 takes the current
			// time. The record can therefore mix laps from different runs.
			for(int i = 0; i < gameMaster.timeTrialActual.Length; ++i)
			{
				switch(aux)
				{
				case 0:
					auxTimes = gameMaster.timeTrial1;
					if (gameMaster.timeTrial1 [i] > gameMaster.timeTrialActual[i] || gameMaster.timeTrial1 [i] <= 0) 
					{
						gameMaster.timeTrial1 [i] = gameMaster.timeTrialActual[i];
					}
						break;
				case 1:
					auxTimes = gameMaster.timeTrial2;
					if (gameMaster.timeTrial2 [i] > gameMaster.timeTrialActual[i] || gameMaster.timeTrial2 [i] <= 0) 
					{
						gameMaster.timeTrial2 [i] = gameMaster.timeTrialActual[i];
					}
						break;
				case 2:
					auxTimes = gameMaster.timeTrial3;
					if (gameMaster.timeTrial3 [i] > gameMaster.timeTrialActual[i] || gameMaster.timeTrial3 [i] <= 0) 
					{
						gameMaster.timeTrial3 [i] = gameMaster.timeTrialActual[i];
					}
						break;
				case 3:
					auxTimes = gameMaster.timeTrial4;
					if (gameMaster.timeTrial4 [i] > gameMaster.timeTrialActual[i] || gameMaster.timeTrial4 [i] <= 0) 
					{
						gameMaster.timeTrial4 [i] = gameMaster.timeTrialActual[i];
					}
						break;
				case 4:
					auxTimes = gameMaster.timeTrial5;
					if (gameMaster.timeTrial5 [i] > gameMaster.timeTrialActual[i] || gameMaster.timeTrial5 [i] <= 0) 
					{
						gameMaster.timeTrial5 [i] = gameMaster.timeTrialActual[i];
					}
						break;
				case 5:
					auxTimes = gameMaster.timeTrial6;
					if (gameMaster.timeTrial6 [i] > gameMaster.timeTrialActual[i] || gameMaster.timeTrial6 [i] <= 0) 
					{
						gameMaster.timeTrial6 [i] = gameMaster.timeTrialActual[i];
					}
						break;
				case 6:
					auxTimes = gameMaster.timeTrial7;
					if (gameMaster.timeTrial7 [i] > gameMaster.timeTrialActual[i] || gameMaster.timeTrial7 [i] <= 0) 
					{
						gameMaster.timeTrial7 [i] = gameMaster.timeTrialActual[i];
					}
						break;
				case 7:
					auxTimes = gameMaster.timeTrial8;
					if (gameMaster.timeTrial8 [i] > gameMaster.timeTrialActual[i] || gameMaster.timeTrial8 [i] <= 0) 
					{
						gameMaster.timeTrial8 [i] = gameMaster.timeTrialActual[i];
					}
						break;
				case 8:
					auxTimes = gameMaster.timeTrial9;
					if (gameMaster.timeTrial9 [i] > gameMaster.timeTrialActual[i] || gameMaster.timeTrial9 [i] <= 0) 
					{
						gameMaster.timeTrial9 [i] = gameMaster.timeTrialActual[i];
					}
						break;
				case 9:
					auxTimes = gameMaster.timeTrial10;
					if (gameMaster.timeTrial10 [i] > gameMaster.timeTrialActual[i] || gameMaster.timeTrial10 [i] <= 0) 
					{
						gameMaster.timeTrial10 [i] = gameMaster.timeTrialActual[i];
					}
					break;
				}
			}
			OnScreenLog.Add("F1 TimeTrialLeaderboard: updated game master data");

			// Rows beyond the lap count keep whatever text they already had.
			for(int i = 0; i < basicRaceNames.Length; ++i)
			{
				if(i < gameMaster.timeTrialActual.Length)
				{
					int aux2 = i + 1;
					float aux3 = 0;
					
					basicRaceNames [i].text = Localization.instance.Get ("LABEL_LAP") + " " + aux2.ToString ();
					aux3 = gameMaster.timeTrialActual [i];
					basicRaceTimes [i].text = gameManager.FormatTime (aux3, true, 3, false);
				}
			}
			for(int i = 0; i < bestTime.Length; ++i) 
			{
				if (i < gameMaster.timeTrialActual.Length) {
					// Here a zero difference shows as "- " in green.
					bestTime [i].text = (gameMaster.timeTrialDifference [i] > 0) ? "+ " : "- ";
					bestTime [i].text += gameManager.FormatTime (Mathf.Abs (gameMaster.timeTrialDifference [i]), true, 3, false);
					if (gameMaster.timeTrialDifference [i] > 0) 
					{
						bestTime [i].color = Color.red;
					}
					else
					{
						bestTime [i].color = Color.green;
					}
				}
			}
			// Same three-lap total as above, but FormatTime gets 2 rather than 3 as its third
			// argument.
			float aux4 = gameMaster.timeTrialActual[0] + gameMaster.timeTrialActual[1] + gameMaster.timeTrialActual[2];
			totalTimeSeconds = aux4;
			totalTime.text = gameManager.FormatTime (totalTimeSeconds, true, 2, false);
		}
		else 
		{
			// Other game types write nothing to GameMaster. They list the cup's track names as
			// stored, not localized, next to GameManager.TimeTrialTimes.
			OnScreenLog.Add("OR TimeTrialLeaderboard: updated game master data");
			for(int i = 0; i < basicRaceNames.Length; ++i)
			{
				if (i < gameManager.Cup.trackNames.Length) 
				{
					float aux2 = 0;

					basicRaceNames [i].text = gameManager.Cup.trackNames [i];
					aux2 = gameManager.TimeTrialTimes [i];
					basicRaceTimes [i].text = gameManager.FormatTime (aux2, true, 3, false);
				}
			}
			float aux3 = 0;
			// The total sums every entry of TimeTrialTimes, including any beyond the displayed
			// rows.
			for (int i = 0; i < gameManager.TimeTrialTimes.Length; ++i) 
			{
				aux3 += gameManager.TimeTrialTimes [i];
			}
			totalTimeSeconds = aux3;
			totalTime.text = gameManager.FormatTime (totalTimeSeconds, true, 3, false);
		}
	}
}
