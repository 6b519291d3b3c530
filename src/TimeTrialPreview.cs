/*
 * Shows the preview for the cup chosen in time trial selection. OnEnable resets time trial and cup
 * state, loads the cup's first track into GameManager, and shows the icons for the cup's
 * difficulty and player 1's car along with the stored high score. Update routes confirm presses to
 * menus, while the secondary and cancel buttons switch between two panels.
 */
using UnityEngine;
using DG.Tweening;

public class TimeTrialPreview : MonoBehaviour {

	
	public GameObject[] cupsList;
	public GameObject[] carsList;
	public UILabel playerName;
	public UILabel playerTime;
	public GameObject firstIndex;
	public GameObject secondIndex;
	
	private GameManager gameManager;
	private MenuManager menuManager;
	private MenuBehaviour menuBehaviour;
	private GameMaster gameMaster;
	/// <summary>
	/// 0 is the first panel, 1 the second.
	/// </summary>
	private int index;

	// Use this for initialization
	void OnEnable () {
	
		index = 0;

		gameManager = GameManager.Instance;
		menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
		menuBehaviour = GetComponent<MenuBehaviour>();
		gameMaster = GameMaster.Instance;

		// Reseteamos el cup
		gameManager.ResetTimeTrial();
		gameManager.Cup.ResetCup();

		// carsList is indexed with the same i, so it needs at least as many entries as cupsList.
		for (int i = 0; i < cupsList.Length; i++)
		{
			cupsList[i].SetActive(false);
			carsList[i].SetActive(false);
		}
		
		// The race starts on the first track, and the lap count is copied to DirectorUp.
		gameManager.StageName = gameManager.Cup.trackNames[0];
		gameManager.NextScene = gameManager.Cup.trackScenes[0];
		gameManager.Laps = gameManager.Cup.laps[0];
		DirectorUp._numLaps = gameManager.Laps;
		
		// Icons are indexed by the difficulty and car enum values.
		cupsList[(int)gameManager.Cup.difficulty].SetActive(true);
		carsList[(int)gameManager.PlayerCar(1)].SetActive(true);
		playerName.text = Localization.instance.Get("PLAYER");

		playerTime.text = gameManager.FormatTime(gameMaster.GetHighScore((int)gameManager.Cup.difficulty), true, 3f, false);
	}
	
	// Update is called once per frame
	void Update () {
		
		if (menuManager.Confirm())
		{
			// A hovered button opens the _nextMenu entry at the same index, but in F1, button 0
			// launches the game instead.
			for (int i = 0; i < menuBehaviour._buttonMenu.Length; i++)
			{
				if (gameMaster.gameType == GameType.F1)
				{
					if (i == 0)
					{
						if (menuBehaviour._buttonMenu[i].state == UIButtonColor.State.Hover)
						{
							menuManager.LaunchGame(true);
						}
					}
					else
					{
						if (menuBehaviour._buttonMenu[i].state == UIButtonColor.State.Hover)
						{
							menuManager.ChangeMenu(menuBehaviour._nextMenu[i],true);
						}
					}
				}
				else
				{
					if (menuBehaviour._buttonMenu[i].state == UIButtonColor.State.Hover)
					{
						menuManager.ChangeMenu(menuBehaviour._nextMenu[i],true);						
					}
				}
			}
		}
		
		

		// Moves from panel 0 to 1; the panels are swapped only in F1.
		if (menuManager.SecondaryButton() && index == 0)
		{
			index = 1;
			NGUITools.PlaySound(menuManager.confirmSound, 1f);
			if (GameMaster.Instance.gameType == GameType.F1)
			{
				secondIndex.SetActive(true);
				firstIndex.SetActive(false);
			}				
		}
		

		
		if (menuManager.Cancel())
		{
			// Cancel on the second panel returns to the first; otherwise it leaves for the
			// previous menu.
			if (index == 1)
			{
				index = 0;
				
				NGUITools.PlaySound(menuManager.confirmSound, 1f);
				if (GameMaster.Instance.gameType == GameType.F1)
				{
					firstIndex.SetActive(true);
					secondIndex.SetActive(false);
				}				
				
			}				
			else
			{
				menuManager.ChangeMenu(menuBehaviour._lastMenu,true);
			}
		}
	}
}
