/*
 * On each enable, shows the one-player objects and hides the two-player ones, or the reverse,
 * following GameMaster's TwoPlayers flag.
 */
using UnityEngine;

public class F1PlayersMenu : MonoBehaviour
{
    private GameMaster gameMaster;

    public GameObject[] _1playerObjects;

    public GameObject[] _2playersObjects;

    private void Start()
    {
        gameMaster = GameMaster.Instance;
    }

    private void OnEnable()
    {
        // OnEnable can run before Start, so the singleton is fetched here if still null.
        if (gameMaster == null)
        {
            gameMaster = GameMaster.Instance;
        }
        for (int i = 0; i < _1playerObjects.Length; i++)
        {
            _1playerObjects[i].SetActive(!gameMaster.TwoPlayers);
        }
        for (int j = 0; j < _2playersObjects.Length; j++)
        {
            _2playersObjects[j].SetActive(gameMaster.TwoPlayers);
        }
    }
}
