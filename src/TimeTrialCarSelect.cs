using UnityEngine;

public class TimeTrialCarSelect : MonoBehaviour
{

    GameManager gameManager;
    MenuManager menuManager;
    MenuBehaviour menuBehaviour;
    GameMaster gameMaster;
    CarSelector carSelector;

    /// <summary>
    /// On enable it resolves the managers and looks for a CarSelector among the children. If one is
    /// found, it resets it to one player, nothing selected, initialised, with its cursor shown.
    /// </summary>
    void OnEnable()
    {
        gameManager = GameManager.Instance;
        menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
        menuBehaviour = GetComponent<MenuBehaviour>();
        gameMaster = GameMaster.Instance;
        carSelector = GetComponentInChildren<CarSelector>();
        
        // With no child selector the reset is skipped.
        if(carSelector != null)
        {
            carSelector.globalPlayers = 1;
            carSelector.isSelected = false;
            carSelector.playerInit = true;
            carSelector.cursor.SetActive(true);
        }
    }
}
