/*
 * Drives a two-step time trial race-select menu: step 0 picks a cup from cupsList and step 1 picks
 * a car from carsList. Start locks cups the player has not unlocked, and outside F1 it locks the
 * matching car buttons too. OnEnable resets hover tracking and focuses the button for the current
 * step. Update handles hover, confirm, cancel and the secondary ranking button each frame. Choices
 * go into GameManager and the static fields of DirectorUp before the menu changes or the game
 * launches.
 */
using UnityEngine;
using DG.Tweening;

public class TimeTrialConfig : MonoBehaviour
{
	/// <summary>
	/// Button i in cupsList selects cups[i], and the position of a button in carsList is cast to
	/// CarType, so the order of these arrays matters.
	/// </summary>
	public UIButton[] cupsList;
	public UIButton[] carsList;
	public CupManager[] cups;
	public UILabel playerName;
	public UILabel playerBestTime;
	public GameObject mainMenu;

	/// <summary>
	/// Index of the cup button whose best time is on screen. The value -1 means none, so the first
	/// button hovered always refreshes the label.
	/// </summary>
	private int previousIndexButton = -1;
	/// <summary>
	/// Name of the last cup hovered in RALLY/NASCAR. It picks the ranking category when the
	/// secondary button is pressed.
	/// </summary>
	private string currentCupName = "";
	private GameManager gameManager;
	private GameMaster gameMaster;
	private MenuManager menuManager;
	private MenuBehaviour menuBehaviour;
	private DirectorUp directorUp;
	/// <summary>
	/// Current step: 0 for cup selection, 1 for car selection. It is kept while the menu is
	/// disabled, so OnEnable can restore focus to that step.
	/// </summary>
	private int index;
	/// <summary>
	/// Button index of the last confirmed cup. Cancel from the car step uses it to return focus,
	/// and it stays the button index even when a random cup was picked.
	/// </summary>
	private int cupSelected;

	// Use this for initialization
	void Start()
	{
		directorUp = FindObjectOfType<DirectorUp>();
		gameManager = GameManager.Instance;
		gameMaster = GameMaster.Instance;
		menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
		menuBehaviour = GetComponent<MenuBehaviour>();

		// && binds tighter than ||, so this runs for any type other than RALLY and NASCAR, or for
		// NASCAR with _isF1 set. RALLY never locks buttons here.
		if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR || ( gameMaster.gameType == GameType.NASCAR && DirectorUp._isF1 == true) )
		{
			// Starts at 1, so the first cup, and its car, are never locked.
			for (int i = 1; i < cups.Length; i++)
			{
				if (DirectorUp._isF1)
				{
					// With _isF1, a cup locks when its index is past lastUnlockedCircuit. For
					// example, lastUnlockedCircuit 2 locks cups 3 and up; car buttons stay
					// untouched.
					if (gameMaster.lastUnlockedCircuit < i)
					{
						cupsList[i].gameObject.GetComponent<Collider>().enabled = false;
						cupsList[i].transform.Find("Lock").gameObject.SetActive(true);
						index = 0;					
					}
				}
				else
				{
					// Otherwise CheckCup decides, and both the cup and the car at the same index
					// are locked. Disabling the collider stops clicks from reaching them.
					if (gameMaster.CheckCup(i) == false)
					{
						cupsList[i].gameObject.GetComponent<Collider>().enabled = false;
						carsList[i].gameObject.GetComponent<Collider>().enabled = false;
						cupsList[i].transform.Find("Lock").gameObject.SetActive(true);
						carsList[i].transform.Find("Lock").gameObject.SetActive(true);
					}
				}
			}
		}

	}

	void OnEnable()
	{		
		// Clearing both lets the next hover refresh the best time, even over the same button as
		// before.
		previousIndexButton = -1;
		currentCupName = "";

		GameManager.Instance.activeMenu = "TimeTrial RaceSelect";

		if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR)
		{
			if (playerName != null)
			{
				// Falls back to the PC user name when the nickname is empty.
				playerName.text = (Manager_User._currentUserNickName.Equals("")) ? Manager_User._pcUserName : Manager_User._currentUserNickName;
			}

			// RALLY and NASCAR only have the cup step.
			index = 0;
		}
		else
		{
			// Restores focus for the step the menu was left on: the first cup, or the car player 1
			// currently has.
			switch (index)
			{
				case 0:
					UICamera.selectedObject = cupsList[0].gameObject;
					break;
				case 1:
					UICamera.selectedObject = carsList[(int)gameManager.PlayerCar(1)].gameObject;
					break;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// The reload flag is consumed once and sends the user back to mainMenu.
		if (Manager_Input._isMainMenuReloaded)
		{
			Manager_Input._isMainMenuReloaded = false;

			if (mainMenu != null)
				menuManager.ChangeMenu(mainMenu, true);			
		}

		// While the log canvas is shown, no input or hover is processed.
		if (Manager_Input._logCanvas != null && Manager_Input._logCanvas.activeSelf == true)
		{	
			return;
		}
			

		if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
		{					
			for (int i = 0; i < cupsList.Length; ++i)
			{		
				// Fires once when a button becomes hovered, not on every frame it stays hovered.
				if (cupsList[i].state == UIButtonColor.State.Hover && previousIndexButton != i)
				{	
					previousIndexButton = i;

					GameMaster._currentRankingBtnIndex = i;					

					// get the timetrial highscore
					if (playerBestTime != null)
					{
						// The best time is the sum of the per-track times in the matching
						// timeTrial array. For example, 61.5 and 58.2 give 119.7. Buttons past
						// index 9 leave it at 0.
						float timeScore = 0;

						switch (i)
						{
							case 0:
								for (int j = 0; j < gameMaster.timeTrial1.Length; ++j)
									timeScore = timeScore + gameMaster.timeTrial1[j];
								break;

							case 1:
								for (int j = 0; j < gameMaster.timeTrial2.Length; ++j)
									timeScore = timeScore + gameMaster.timeTrial2[j];
								break;

							case 2:
								for (int j = 0; j < gameMaster.timeTrial3.Length; ++j)
									timeScore = timeScore + gameMaster.timeTrial3[j];
								break;

							case 3:
								for (int j = 0; j < gameMaster.timeTrial4.Length; ++j)
									timeScore = timeScore + gameMaster.timeTrial4[j];
								break;

							case 4:
								for (int j = 0; j < gameMaster.timeTrial5.Length; ++j)
									timeScore = timeScore + gameMaster.timeTrial5[j];
								break;

							case 5:
								for (int j = 0; j < gameMaster.timeTrial6.Length; ++j)
									timeScore = timeScore + gameMaster.timeTrial6[j];
								break;

							case 6:
								for (int j = 0; j < gameMaster.timeTrial7.Length; ++j)
									timeScore = timeScore + gameMaster.timeTrial7[j];
								break;

							case 7:
								for (int j = 0; j < gameMaster.timeTrial8.Length; ++j)
									timeScore = timeScore + gameMaster.timeTrial8[j];
								break;

							case 8:
								for (int j = 0; j < gameMaster.timeTrial9.Length; ++j)
									timeScore = timeScore + gameMaster.timeTrial9[j];
								break;

							case 9:
								for (int j = 0; j < gameMaster.timeTrial10.Length; ++j)
									timeScore = timeScore + gameMaster.timeTrial10[j];
								break;
						}
						

						playerBestTime.text = gameManager.FormatTime(timeScore, true, 3f, false);
						currentCupName = cups[i].name;

						// Guardamos el score para bloquear la opcion de indexar en el ranking con un score que sea inferior		
						Manager_User.SetCurrentUserScore((int)(gameManager.FormatTimeToFloat(playerBestTime.text) * 1000));
						Manager_Ranking.SetCategory(MenuManager.GetCategoryNumByCupName(currentCupName));

						// A zero total shows as dashes instead of a time.
						if (playerBestTime.text.Equals("00:00:000"))
							playerBestTime.text = "--:--:---";
					}
				}
			}
		}		


		// Input is read only while MenuManager allows key updates for slot 1. After a confirm or
		// cancel, input is switched off and updateKeysAgain schedules it back, so one press is not
		// handled twice.
		if (menuManager.GetCanUpdateKeys( 1 ))
		{
			if (menuManager.Confirm())
			{
				switch (index)
				{
					case 0:
						for (int i = 0; i < cupsList.Length; i++)
						{
							if (cupsList[i].state == UIButtonColor.State.Hover)
							{
								if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
								{
									// A locked RALLY/NASCAR cup only plays the locked sound.
									if (cupsList[i].GetComponent<TrackSelector>().locked.activeSelf == true)
									{
										NGUITools.PlaySound(menuManager.lockedSound, NGUITools.soundVolume * 1f);
										continue;
									}
								}

								int cupToSelect = 0;
								// from here we can filter locked cups
								if (cupsList[i].GetComponent<TrackSelector>() && cupsList[i].GetComponent<TrackSelector>().random)
								{
									int maxCupRandom = 0;
									// Stops at the first button whose lock is active, or at the
									// last index. Integer Random.Range excludes its upper bound,
									// so with cups 0 to 2 open and 3 locked, the pick is 0, 1 or
									// 2.
									while (!cupsList[maxCupRandom].GetComponent<TrackSelector>().locked.activeSelf && maxCupRandom < (cupsList.Length - 1))
									{
										Debug.Log("TimeTrialConfig -------- maxcuprandom: " + maxCupRandom);
										maxCupRandom += 1;
									}
									cupToSelect = Random.Range(0, maxCupRandom);
								}
								else
								{
									cupToSelect = i;
								}

								// The same cup is written to GameManager and DirectorUp, and the
								// cup's own mode decides the branches below.
								gameManager.Cup = cups[cupToSelect];
								DirectorUp._cup = cups[cupToSelect];
								DirectorUp._gameMode = cups[cupToSelect].gameMode;
								cupSelected = i;

								// Lets the button run its own click handlers.
								cupsList[i].SendMessage("OnClick", true);


								if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
								{
									// A non-multiplayer RALLY/NASCAR cup becomes a single-player
									// run without AI. Laps come from the cup's first entry unless
									// _oneLapCircuits forces 1.
									if (DirectorUp._gameMode != GameMode.Multiplayer)
									{
										gameManager.GameplayMode = GameMode.TimeTrial;
										gameManager.IncludeIA = false;
										DirectorUp._gameMode = GameMode.TimeTrial;

										// _gameMode is taken from the cup again, so the next check
										// uses the cup's own mode rather than TimeTrial.
										DirectorUp._cup = cups[cupToSelect];
										DirectorUp._gameMode = cups[cupToSelect].gameMode;
										if (DirectorUp._gameMode != GameMode.Multiplayer)
										{
											DirectorUp._numRacers = cups[cupToSelect].NumRacers;
											DirectorUp._numPlayers = 1; // GM race
											
										}

										if (DirectorUp._oneLapCircuits)
										{
											gameManager.Laps = 1;
											DirectorUp._numLaps = 1;
										}
										else
										{
											gameManager.Laps = cups[cupToSelect].laps[0];
											DirectorUp._numLaps = cups[cupToSelect].laps[0];
										}
									}
								}
								else
								{
									gameManager.GameplayMode = GameMode.TimeTrial;
									gameManager.IncludeIA = false;
								}									

								// F1 sets laps the same way in both branches; only GameplayMode
								// follows the cup's mode.
								if (gameMaster.gameType == GameType.F1)
								{
									if (DirectorUp._gameMode != GameMode.Multiplayer)
									{
										gameManager.GameplayMode = GameMode.TimeTrial;
										DirectorUp._numRacers = cups[cupToSelect].NumRacers;
										DirectorUp._numPlayers = 1; // GM race
										if (DirectorUp._oneLapCircuits)
										{
											gameManager.Laps = 1;
											DirectorUp._numLaps = 1;
										}
										else
										{
											gameManager.Laps = cups[cupToSelect].laps[0];
											DirectorUp._numLaps = cups[cupToSelect].laps[0];
										}
									}
									else
									{
										gameManager.GameplayMode = GameMode.Multiplayer;
										if (DirectorUp._oneLapCircuits)
										{
											gameManager.Laps = 1;
											DirectorUp._numLaps = 1;
										}
										else
										{
											gameManager.Laps = cups[cupToSelect].laps[0];
											DirectorUp._numLaps = cups[cupToSelect].laps[0];
										}
									}										
								}

								// The Selected marker is shown only for types other than F1, RALLY
								// and NASCAR. Cancel from the car step hides it again.
								if (gameMaster.gameType != GameType.F1 && gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
									cupsList[i].transform.Find("Selected").gameObject.SetActive(true);

								// Precedence again: other types always open _nextMenu[0], while
								// RALLY/NASCAR open it only if one exists. Otherwise the race is
								// set up as a one-lap multiplayer run with the player count as
								// racers, then launched.
								if (GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR || menuBehaviour._nextMenu.Length != 0)
								{
									menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
								}
								else
								{
									Debug.Log("--TrimeTrialConfig.cs-- No _nextMenu[0] -- doing automatic trackConfiguration and launching");

									gameManager.GameplayMode = GameMode.Multiplayer;
									
									if (GameMaster.Instance.gameType == GameType.RALLY ||  GameMaster.Instance.gameType == GameType.NASCAR)
									{
										GameManager.Instance.IncludeIA = false;
										DirectorUp._gameMode = GameMode.Multiplayer;
										DirectorUp._numLaps = 1;
										DirectorUp._useTriggersCameraFinish = true;
										DirectorUp._cup.NumRacers = gameManager.Players;
									}								

									menuManager.LaunchGame(true);
								}

								// F1 takes the hovered car and stays on step 0. Types other than
								// RALLY/NASCAR move to step 1.
								if (gameMaster.gameType == GameType.F1)
								{
									for (int j = 0; j < carsList.Length; j++)
									{
										if (carsList[j].state == UIButtonColor.State.Hover)
										{
											gameManager.SelectCar(1, (CarType)j);
										}
									}

									menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
									index = 0;
								}
								else
								{
									if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
									{
										index = 1;
										for (int j = 0; j < carsList.Length; j++)
										{
											if (carsList[j].state == UIButtonColor.State.Hover)
											{
												gameManager.SelectCar(1, (CarType)j);
											}
										}

										menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
										
									}
								}
							}
						}
						break;

					// In the car step, the hovered car becomes player 1's car before the next menu
					// opens.
					case 1:
						if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
						{
							for (int i = 0; i < carsList.Length; i++)
							{
								if (carsList[i].state == UIButtonColor.State.Hover)
								{
									gameManager.SelectCar(1, (CarType)i);
								}
							}
						}

						menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);

						break;
				}

				menuManager.SetCanUpdateKeys(1, false);
				menuManager.updateKeysAgain(Manager_Input._moveButtonTransition , 1);

			}


			if (menuManager.Cancel())
			{
				switch (index)
				{
					// Cancel in the cup step leaves cup mode, zeroes the player count and returns
					// to the previous menu.
					case 0:
						gameManager.DesactivateCupMode();
						gameManager.Players = 0;

						OnScreenLog.Add("GameManager.Players = " + gameManager.Players);
						menuManager.ChangeMenu(menuBehaviour._lastMenu, true);
						break;
					// Cancel in the car step goes back to the cup step, re-hovering and focusing
					// the confirmed cup.
					case 1:
						index -= 1;
						cupsList[cupSelected].SendMessage("OnHover", true);

						if (gameMaster.gameType != GameType.F1 && gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
							cupsList[cupSelected].transform.Find("Selected").gameObject.SetActive(false);

						UICamera.selectedObject = cupsList[cupSelected].gameObject;
						break;
				}

				menuManager.SetCanUpdateKeys(1, false);
				menuManager.updateKeysAgain(Manager_Input._moveButtonTransition , 1);
			}

			// The ranking shortcut works only outside multiplayer, and only in the cup step.
			if (gameManager.GameplayMode != GameMode.Multiplayer)
			{
				if (menuManager.SecondaryButton() && index == 0)
				{
					if (MenuManager.managerRanking != null)
					{
						// Ranking request flags are reset before the ranking menu opens, so a new
						// download starts.
						MenuManager.managerRanking.GetAllReferences();
						Manager_Ranking.ShowDownloading();
						Manager_Ranking.isRankingRequest = true;
						Manager_Ranking.oneShotReconnect = true;
						Manager_Ranking.oneShotReLogin = true;
						Manager_Ranking.anErrorHasOcurred = false;
						Manager_Ranking.getAllRankingsComplete = false;
						Manager_Ranking.isTimeScore = true;					
					}

					// Back from the ranking menu returns here.
					if (MenuManager.rankingMenu != null)
						MenuManager.rankingMenu.GetComponent<MenuBehaviour>()._lastMenu = this.gameObject;

					// ponemos el nombre del menu del ranking
					menuManager.rankingMenuLabel.text = Localization.instance.Get("LABEL_TIMETRIAL_MENU");

					// The ranking menu is expected as the last entry of _nextMenu.
					menuManager.ChangeMenu(menuBehaviour._nextMenu[menuBehaviour._nextMenu.Length - 1], true);

					// Estamos pidiendo mejores tiempos
					Manager_Ranking.isGetScoreRequest = true;

					// Guardamos el score para bloquear la opcion de indexar en el ranking con un score que sea inferior		
					Manager_User.SetCurrentUserScore((int)(gameManager.FormatTimeToFloat(playerBestTime.text) * 1000));
					// The category comes from the last hovered cup, and the name stays empty if
					// none was hovered since OnEnable.
					Manager_Ranking.SetCategory(MenuManager.GetCategoryNumByCupName(currentCupName));

					NGUITools.PlaySound(menuManager.confirmSound, 1f);

					// If the error panel is visible, the downloading view is shown again.
					if (Manager_Ranking.errorRanking.activeSelf)
					{
						Manager_Ranking.ShowDownloading();
					}		
				}
			}
		}		
	}    
}
