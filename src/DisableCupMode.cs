/*
 * Turns off GameManager cup mode whenever this component or its object is disabled.
 */
using UnityEngine;

public class DisableCupMode : MonoBehaviour
{
    private void OnDisable()
    {
        OnScreenLog.Add("ChampionshipWinMenu: disabled cup mode correctly");
        GameManager.Instance.DesactivateCupMode();
    }
}
