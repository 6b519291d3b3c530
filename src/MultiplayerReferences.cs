/*
 * Switches one player slot's on-screen objects between groups as MultiplayerGUI changes that
 * slot's state. Default objects show while waiting and ready objects only when ready. In the join
 * and init states neither group is shown.
 */
using UnityEngine;

public class MultiplayerReferences : MonoBehaviour {

	public int playerId;

	public GameObject[] defaultObjects;
	public GameObject[] canSelectObjects;
	public GameObject[] initObjects;
	public GameObject[] readyObjects;

	/// <summary>
	/// Every enable starts the slot in its waiting look, whatever state it showed before.
	/// </summary>
	void OnEnable () {
		for (int i = 0; i < defaultObjects.Length; i++) {
			defaultObjects [i].SetActive (true);
		}
		for (int i = 0; i < readyObjects.Length; i++) {
			readyObjects [i].SetActive (false);
		}
	}

	public void SetWaiting () {
        for (int i = 0; i < readyObjects.Length; i++)
        {
            readyObjects[i].SetActive(false);
        }
        for (int i = 0; i < defaultObjects.Length; i++)
        {
            defaultObjects[i].SetActive(true);
        }

        Debug.Log("Set Waiting llamado");
     
    }

	/// <summary>
	/// Makes the same object changes as SetInit; only the log message differs.
	/// </summary>
	public void SetJoin () {
		for (int i = 0; i < defaultObjects.Length; i++) {
			defaultObjects [i].SetActive (false);
		}
		for (int i = 0; i < readyObjects.Length; i++) {
			readyObjects [i].SetActive (false);
		}
		Debug.Log("Set Can llamado");
	}

	public void SetInit () {
		for (int i = 0; i < defaultObjects.Length; i++) {
			defaultObjects [i].SetActive (false);
		}
		for (int i = 0; i < readyObjects.Length; i++) {
			readyObjects [i].SetActive (false);
		}
		Debug.Log("Set Init llamado");
	}

	public void SetReady () {
		for (int i = 0; i < defaultObjects.Length; i++) {
			defaultObjects [i].SetActive (false);
		}
		for (int i = 0; i < readyObjects.Length; i++) {
			readyObjects [i].SetActive (true);
		}
		Debug.Log("Set ready llamado");
	}

}
