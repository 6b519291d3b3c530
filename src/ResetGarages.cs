/*
 * Each time it is enabled, puts GameMaster back to single-player defaults: car stats return to 5,
 * traction to 1, and training flags clear. For rally, NASCAR and F1, the multiplayer screens also
 * reset their gamepads when next opened.
 */
using UnityEngine;

public class ResetGarages : MonoBehaviour
{
	GameMaster gameMaster;

	void OnEnable ()
	{
		if (!gameMaster) {
			gameMaster = GameMaster.Instance;
		}
		
		if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR || gameMaster.gameType == GameType.F1) {
			Resources.FindObjectsOfTypeAll<MultiplayerGUI>() [0].comingFromMainMenu = true;
			if (Resources.FindObjectsOfTypeAll<F1ChampionshipMultiplayerGUI>().Length != 0) {
				Resources.FindObjectsOfTypeAll<F1ChampionshipMultiplayerGUI>() [0].comingFromMainMenu = true;
			}
			gameMaster.TwoPlayers = false;
            Manager_Input.SetSinglePlayerInput();
		}

		// The other five car stat arrays must be at least as long as carMaxSpeed.
		for (int i = 0; i < gameMaster.carMaxSpeed.Length; i++) {
			gameMaster.carMaxSpeed [i] = 5;
			gameMaster.carAcceleration [i] = 5;
			gameMaster.carBrake [i] = 5;
			gameMaster.carKers [i] = 5;
			gameMaster.carDrag [i] = 5;
			gameMaster.carTraction [i] = 1;
		}

		gameMaster.isTraining = false;
		gameMaster.isTraining1 = false;
	}
}
