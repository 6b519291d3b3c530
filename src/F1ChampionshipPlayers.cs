/*
 * Reads the menu's confirm and cancel each frame. Confirming while button 0 or 1 is hovered
 * records one or two players and opens the matching next menu. Cancel clears the player count to
 * zero and returns to the previous menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class F1ChampionshipPlayers : MonoBehaviour {

	MenuManager menuManager;
	MenuBehaviour menuBehaviour;
	GameMaster gameMaster;
    GameManager gameManager;
	
	// Use this for initialization
	void Start () 
	{
        gameMaster = GameMaster.Instance;
        gameManager = GameManager.Instance;
		menuBehaviour = GetComponent<MenuBehaviour>();
		menuManager = transform.root.GetComponent<MenuManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (menuManager.Confirm())
		{
			// Only the hover state decides the choice, so a confirm with neither button hovered
			// does nothing.
			if(menuBehaviour._buttonMenu[0].state == UIButtonColor.State.Hover)
			{
				SetPlayers(1);
				menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
			}
			else if(menuBehaviour._buttonMenu[1].state == UIButtonColor.State.Hover)
			{
				SetPlayers(2);
				menuManager.ChangeMenu(menuBehaviour._nextMenu[1], true);
			}
		}
		else if(menuManager.Cancel())
		{
            gameManager.Players = 0;
			menuManager.ChangeMenu(menuBehaviour._lastMenu, true);
		}
	}

	void SetPlayers(int value)
	{
        gameManager.Players = value;
        DirectorUp._numPlayers = value;
        switch (value)
        {
            // Picking one player also releases controller slot 2.
            case 1:
                gameMaster.TwoPlayers = false;
                // Changed for the new Input
                gameManager.UnassignController(2);
                break;
            case 2:
                gameMaster.TwoPlayers = true;
                break;
        }
		
		OnScreenLog.Add("Championship set up for " + value + " players");
	}
}
