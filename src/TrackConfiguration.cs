/*
 * Runs a pre-race options screen with up to three rows: AI, laps and obstables. Each row steps
 * through its own list with left and right input. Start sets the first indices from GameManager
 * and the game type, and OnEnable shows the chosen track's icon. Update moves the focus between
 * rows, steps the focused index, and launches or leaves the menu. Every frame the Change methods
 * turn the three indices back into label text and write them to GameManager or DirectorUp._cup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrackConfiguration : MonoBehaviour
{
	private void Start()
	{
		this.gameManager = GameManager.Instance;
		this.menuManager = (UnityEngine.Object.FindObjectOfType(typeof(MenuManager)) as MenuManager);
		this.menuBehaviour = base.GetComponent<MenuBehaviour>();
		this.directorUp = UnityEngine.Object.FindObjectOfType<DirectorUp>();
		// Finds the arrow children by name. When several children match, later ones overwrite
		// earlier ones, and both arrows must be found before ChangeCursor dereferences them.
		Transform[] componentsInChildren = this.cursor.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			if (transform.name.Contains("Left"))
			{
				this.cursorLeftArrow = transform;
			}
			if (transform.name.Contains("Right"))
			{
				this.cursorRightArrow = transform;
			}
		}
		// With exactly globalPlayers (8) players, AI and obstables are forced to their Off entries
		// and focus starts on laps. Update offers no vertical navigation at this count, so focus
		// stays there.
		if (this.gameManager.Players == TrackConfiguration.globalPlayers)
		{
			this.gameManager.IncludeIA = false;
			this.aiIndex = this.aiValues.IndexOf("Off");
			this.obstablesIndex = this.obstablesValues.IndexOf("Off");
			this.selected = this.lapsLabel;
		}
		else
		{
			// Other types outside RALLY and NASCAR start on the AI row. RALLY sets no index here,
			// which leaves aiIndex at 0, and relies on OnEnable having focused laps.
			if (GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR)
			{
				if (this.gameManager.IncludeIA)
				{
					if (this.gameManager.DifficultyLevel != Difficulty.None)
					{
						// ChangeDifficulty reads aiIndex 0 as no AI and 1 to 6 as levels, so the
						// stored level is offset by one to keep slot 0 for the no-AI case.
						this.aiIndex = (int)(this.gameManager.DifficultyLevel + 1);
					}
					else
					{
						this.aiIndex = this.aiValues.IndexOf("Off");
					}
				}
				else
				{
					this.aiIndex = this.aiValues.IndexOf("Off");
				}
				this.selected = this.aiLabel;
				this.selected.text = this.aiValues[this.aiIndex];
			}
			if (GameMaster.Instance.gameType == GameType.NASCAR)
			{
				this.aiIndex = this.aiValues.IndexOf("Off");
				this.obstablesIndex = this.obstablesValues.IndexOf("Off");
				this.selected = this.lapsLabel;
				this.selected.text = this.aiValues[this.aiIndex];
			}
		}
		// Restores the previous lap count when it is in allowedLaps and otherwise falls back to
		// index 0. For example, Laps 7 with allowedLaps {3,5} gives index 0, and ChangeLaps then
		// writes 3 back to GameManager.Laps.
		int lapsPosition = this.allowedLaps.IndexOf(this.gameManager.Laps);
		if (lapsPosition != -1 && lapsPosition < this.allowedLaps.Count)
		{
			this.lapsIndex = lapsPosition;
		}
		else
		{
			this.lapsIndex = 0;
		}
		this.ChangeLaps();
		this.ChangeDifficulty();
		this.ChangeObstables();
		this.ChangeCursor();
	}

	private void OnEnable()
	{
		// On the first activation OnEnable runs before Start, so gameManager may not be set yet.
		if (this.gameManager == null)
		{
			this.gameManager = GameManager.Instance;
		}
		// Hides every icon first so at most one is visible after the switch; a stage matching no
		// case leaves all of them hidden.
		for (int i = 0; i < this.trackIcons.Length; i++)
		{
			this.trackIcons[i].SetActive(false);
		}
		// RALLY and NASCAR identify the track by StageIndex, mapping 1 to 24 onto trackIcons[index
		// - 1]. Other types match the lower-cased StageName against a fixed list of names.
		if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR)
		{
			this.selected = this.lapsLabel;
			switch (this.gameManager.StageIndex)
			{
			case 1:
				this.trackIcons[0].SetActive(true);
				break;
			case 2:
				this.trackIcons[1].SetActive(true);
				break;
			case 3:
				this.trackIcons[2].SetActive(true);
				break;
			case 4:
				this.trackIcons[3].SetActive(true);
				break;
			case 5:
				this.trackIcons[4].SetActive(true);
				break;
			case 6:
				this.trackIcons[5].SetActive(true);
				break;
			case 7:
				this.trackIcons[6].SetActive(true);
				break;
			case 8:
				this.trackIcons[7].SetActive(true);
				break;
			case 9:
				this.trackIcons[8].SetActive(true);
				break;
			case 10:
				this.trackIcons[9].SetActive(true);
				break;
			case 11:
				this.trackIcons[10].SetActive(true);
				break;
			case 12:
				this.trackIcons[11].SetActive(true);
				break;
			case 13:
				this.trackIcons[12].SetActive(true);
				break;
			case 14:
				this.trackIcons[13].SetActive(true);
				break;
			case 15:
				this.trackIcons[14].SetActive(true);
				break;
			case 16:
				this.trackIcons[15].SetActive(true);
				break;
			case 17:
				this.trackIcons[16].SetActive(true);
				break;
			case 18:
				this.trackIcons[17].SetActive(true);
				break;
			case 19:
				this.trackIcons[18].SetActive(true);
				break;
			case 20:
				this.trackIcons[19].SetActive(true);
				break;
			case 21:
				this.trackIcons[20].SetActive(true);
				break;
			case 22:
				this.trackIcons[21].SetActive(true);
				break;
			case 23:
				this.trackIcons[22].SetActive(true);
				break;
			case 24:
				this.trackIcons[23].SetActive(true);
				break;
			}
		}
		else
		{
			string text = this.gameManager.StageName.ToLower();
			switch (text)
			{
			case "canada":
				this.trackIcons[0].SetActive(true);
				break;
			case "brasil":
				this.trackIcons[1].SetActive(true);
				break;
			case "usa":
				this.trackIcons[2].SetActive(true);
				break;
			case "mexico":
				this.trackIcons[3].SetActive(true);
				break;
			case "spain":
				this.trackIcons[4].SetActive(true);
				break;
			case "france":
				this.trackIcons[5].SetActive(true);
				break;
			case "germany":
				this.trackIcons[6].SetActive(true);
				break;
			case "uk":
				this.trackIcons[7].SetActive(true);
				break;
			case "taiwan":
				this.trackIcons[8].SetActive(true);
				break;
			case "korea":
				this.trackIcons[9].SetActive(true);
				break;
			case "china":
				this.trackIcons[10].SetActive(true);
				break;
			case "japan":
				this.trackIcons[11].SetActive(true);
				break;
			case "morocco":
				this.trackIcons[12].SetActive(true);
				break;
			case "south africa":
				this.trackIcons[13].SetActive(true);
				break;
			case "nigeria":
				this.trackIcons[14].SetActive(true);
				break;
			case "ghana":
				this.trackIcons[15].SetActive(true);
				break;
			case "greenland":
				this.trackIcons[16].SetActive(true);
				break;
			case "ecuador":
				this.trackIcons[17].SetActive(true);
				break;
			case "argentina":
				this.trackIcons[18].SetActive(true);
				break;
			case "xile":
				this.trackIcons[19].SetActive(true);
				break;
			case "australia":
				this.trackIcons[20].SetActive(true);
				break;
			case "colombia":
				this.trackIcons[21].SetActive(true);
				break;
			case "italy":
				this.trackIcons[22].SetActive(true);
				break;
			case "new zealand":
				this.trackIcons[23].SetActive(true);
				break;
			}
		}
		// Re-applies the laps focus for a full lobby on every enable, because the player count or
		// focus may differ from when Start ran.
		if (this.gameManager.Players == TrackConfiguration.globalPlayers && this.selected != this.lapsLabel)
		{
			this.selected = this.lapsLabel;
		}
	}

	private void Update()
	{
		// The reload flag is cleared before switching menus, so the switch happens only once.
		if (Manager_Input._isMainMenuReloaded)
		{
			Manager_Input._isMainMenuReloaded = false;
			if (this.mainMenu != null)
			{
				this.menuManager.ChangeMenu(this.mainMenu, true);
			}
		}
		// While the log canvas is open, all input and the per-frame refresh at the end are
		// skipped.
		if (Manager_Input._logCanvas != null && Manager_Input._logCanvas.activeSelf)
		{
			return;
		}
		// Outside RALLY, rows change only with fewer than globalPlayers players. Without an
		// obstables label, Up and Down toggle between AI and laps. Otherwise Up cycles AI, laps,
		// obstables and Down cycles the reverse. The else branch is reached only for RALLY and
		// toggles between AI and laps.
		if (GameMaster.Instance.gameType != GameType.RALLY)
		{
			if (this.gameManager.Players < TrackConfiguration.globalPlayers)
			{
				if (this.obstablesLabel == null)
				{
					if ((this.menuManager.Up(true) || this.menuManager.Down(true)) && this.canChange && this.aiLabel != null)
					{
						if (this.selected == this.aiLabel)
						{
							this.selected = this.lapsLabel;
						}
						else
						{
							this.selected = this.aiLabel;
						}
						this.canChange = false;
						// canChange blocks further row changes until CanChangeAgain runs 0.2
						// seconds later, so a held direction steps about five times a second
						// instead of every frame.
						base.Invoke("CanChangeAgain", 0.2f);
						NGUITools.PlaySound(this.menuManager.cursorSound, NGUITools.soundVolume / 2f);
					}
				}
				else
				{
					if (this.menuManager.Up(true) && this.canChange && this.aiLabel != null)
					{
						if (this.selected == this.aiLabel)
						{
							this.selected = this.lapsLabel;
						}
						else if (this.selected == this.lapsLabel)
						{
							this.selected = this.obstablesLabel;
						}
						else
						{
							this.selected = this.aiLabel;
						}
						this.canChange = false;
						base.Invoke("CanChangeAgain", 0.2f);
						NGUITools.PlaySound(this.menuManager.cursorSound, NGUITools.soundVolume / 2f);
					}
					if (this.menuManager.Down(true) && this.canChange && this.aiLabel != null)
					{
						if (this.selected == this.aiLabel)
						{
							this.selected = this.obstablesLabel;
						}
						else if (this.selected == this.obstablesLabel)
						{
							this.selected = this.lapsLabel;
						}
						else
						{
							this.selected = this.aiLabel;
						}
						this.canChange = false;
						base.Invoke("CanChangeAgain", 0.2f);
						NGUITools.PlaySound(this.menuManager.cursorSound, NGUITools.soundVolume / 2f);
					}
				}
			}
		}
		else if (GameMaster.Instance.gameType != GameType.NASCAR && (this.menuManager.Up(true) || this.menuManager.Down(true)) && this.canChange)
		{
			if (this.selected == this.aiLabel)
			{
				this.selected = this.lapsLabel;
			}
			else
			{
				this.selected = this.aiLabel;
			}
			this.canChange = false;
			base.Invoke("CanChangeAgain", 0.2f);
			NGUITools.PlaySound(this.menuManager.cursorSound, NGUITools.soundVolume / 2f);
		}
		// Left decrements the focused row's index and wraps to the last entry. Any focus other
		// than AI or obstables, including null, edits laps. For example, allowedLaps {3,5,10} at
		// index 0 goes to index 2, which is 10 laps.
		if (this.menuManager.Left(true) && this.canMove)
		{
			if (this.selected == this.aiLabel)
			{
				this.aiIndex--;
				if (this.aiIndex < 0)
				{
					this.aiIndex = this.aiValues.Count - 1;
				}
			}
			else if (this.selected == this.obstablesLabel)
			{
				this.obstablesIndex--;
				if (this.obstablesIndex < 0)
				{
					this.obstablesIndex = this.obstablesValues.Count - 1;
				}
			}
			else
			{
				this.lapsIndex--;
				if (this.lapsIndex < 0)
				{
					this.lapsIndex = this.allowedLaps.Count - 1;
				}
			}
			this.canMove = false;
			NGUITools.PlaySound(this.menuManager.cursorSound, NGUITools.soundVolume / 2f);
			// Value steps use their own flag and timer, so they are throttled separately from row
			// changes.
			base.Invoke("CanMoveAgain", 0.2f);
		}
		if (this.menuManager.Right(true) && this.canMove)
		{
			if (this.selected == this.aiLabel)
			{
				this.aiIndex++;
				if (this.aiIndex > this.aiValues.Count - 1)
				{
					this.aiIndex = 0;
				}
			}
			else if (this.selected == this.obstablesLabel)
			{
				this.obstablesIndex++;
				if (this.obstablesIndex > this.obstablesValues.Count - 1)
				{
					this.obstablesIndex = 0;
				}
			}
			else
			{
				this.lapsIndex++;
				if (this.lapsIndex > this.allowedLaps.Count - 1)
				{
					this.lapsIndex = 0;
				}
			}
			this.canMove = false;
			NGUITools.PlaySound(this.menuManager.cursorSound, NGUITools.soundVolume / 2f);
			base.Invoke("CanMoveAgain", 0.2f);
		}
		// Start or Confirm writes the lap count to DirectorUp and launches the game. For RALLY and
		// NASCAR it also turns AI off, enables the finish camera triggers and sizes the cup to the
		// current player count.
		if (this.menuManager.StartButton() || this.menuManager.Confirm())
		{
			this.gameManager.GameplayMode = GameMode.Multiplayer;
			DirectorUp._gameMode = GameMode.Multiplayer;
			DirectorUp._numLaps = this.allowedLaps[this.lapsIndex];
			if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR)
			{
				GameManager.Instance.IncludeIA = false;
				DirectorUp._gameMode = GameMode.Multiplayer;
				DirectorUp._numLaps = this.allowedLaps[this.lapsIndex];
				DirectorUp._useTriggersCameraFinish = true;
				DirectorUp._cup.NumRacers = this.gameManager.Players;
			}
			this.menuManager.LaunchGame(true);
		}
		if (this.menuManager.Cancel())
		{
			this.menuManager.ChangeMenu(this.menuBehaviour._lastMenu, true);
		}
		// The refresh runs every frame, so the labels and GameManager match the indices even when
		// nothing was pressed.
		this.ChangeCursor();
		this.ChangeLaps();
		this.ChangeDifficulty();
		this.ChangeObstables();
	}

	private void ChangeCursor()
	{
		// Puts the arrows at minus and plus one distance: 170 for the AI row and 60 otherwise, and
		// always 60 for RALLY and NASCAR. The y and z of the left arrow are kept, and the whole
		// cursor then moves onto the selected label in world space.
		Vector3 localPosition = this.cursorLeftArrow.localPosition;
		if (GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR)
		{
			if (this.selected == this.aiLabel)
			{
				localPosition.x = -this.aiArrowPosition;
				this.cursorLeftArrow.localPosition = localPosition;
				localPosition.x = this.aiArrowPosition;
				this.cursorRightArrow.localPosition = localPosition;
			}
			else
			{
				localPosition.x = -this.lapsArrowPosition;
				this.cursorLeftArrow.localPosition = localPosition;
				localPosition.x = this.lapsArrowPosition;
				this.cursorRightArrow.localPosition = localPosition;
			}
		}
		else
		{
			localPosition.x = -this.lapsArrowPosition;
			this.cursorLeftArrow.localPosition = localPosition;
			localPosition.x = this.lapsArrowPosition;
			this.cursorRightArrow.localPosition = localPosition;
		}
		if (this.selected != null)
		{
			this.cursor.transform.position = this.selected.transform.position;
		}
	}

	private void CanMoveAgain()
	{
		// Invoked 0.2 seconds after a left or right step to allow the next one.
		this.canMove = true;
	}

	private void CanChangeAgain()
	{
		this.canChange = true;
	}

	private void ChangeDifficulty()
	{
		// Index 0 turns AI off, and 1 to 6 set Easy, Normal, Hard, VeryHard, Speedy and Random.
		// Any other index leaves GameManager as it was.
		if (GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR)
		{
			switch (this.aiIndex)
			{
			case 0:
				this.gameManager.IncludeIA = false;
				break;
			case 1:
				this.gameManager.IncludeIA = true;
				this.gameManager.DifficultyLevel = Difficulty.Easy;
				break;
			case 2:
				this.gameManager.IncludeIA = true;
				this.gameManager.DifficultyLevel = Difficulty.Normal;
				break;
			case 3:
				this.gameManager.IncludeIA = true;
				this.gameManager.DifficultyLevel = Difficulty.Hard;
				break;
			case 4:
				this.gameManager.IncludeIA = true;
				this.gameManager.DifficultyLevel = Difficulty.VeryHard;
				break;
			case 5:
				this.gameManager.IncludeIA = true;
				this.gameManager.DifficultyLevel = Difficulty.Speedy;
				break;
			case 6:
				this.gameManager.IncludeIA = true;
				this.gameManager.DifficultyLevel = Difficulty.Random;
				break;
			}
		}
		else if (GameMaster.Instance.gameType == GameType.NASCAR && !DirectorUp._isWildTrax)
		{
			// For NASCAR tracks that are not WildTrax, the AI row instead toggles the cup's
			// scene-object modifier: index 0 enables it and 1 disables it.
			if (this.aiIndex == 0)
			{
				DirectorUp._cup.enableSceneObjectsModifier = true;
			}
			else if (this.aiIndex == 1)
			{
				DirectorUp._cup.enableSceneObjectsModifier = false;
			}
		}
		if (this.aiLabel != null)
		{
			this.aiLabel.text = this.aiValues[this.aiIndex];
		}
	}

	private void ChangeObstables()
	{
		// With the default obstables list, index 0 is On and enables the cup's second scene-object
		// group, and index 1 is Off and disables it. Only NASCAR tracks that are not WildTrax are
		// affected, but the label always updates.
		if (GameMaster.Instance.gameType == GameType.NASCAR && !DirectorUp._isWildTrax)
		{
			if (this.obstablesIndex == 0)
			{
				DirectorUp._cup.enableSceneObjectsModifierGroup2 = true;
			}
			else if (this.obstablesIndex == 1)
			{
				DirectorUp._cup.enableSceneObjectsModifierGroup2 = false;
			}
		}
		if (this.obstablesLabel != null)
		{
			this.obstablesLabel.text = this.obstablesValues[this.obstablesIndex];
		}
	}

	private void ChangeLaps()
	{
		// GameManager.Laps written here is what Start reads back on the next visit to restore
		// lapsIndex.
		this.lapsLabel.text = this.allowedLaps[this.lapsIndex].ToString();
		this.gameManager.Laps = this.allowedLaps[this.lapsIndex];
	}

	public TrackConfiguration()
	{
		// Unity overwrites public serialized fields such as obstablesValues with inspector values
		// after construction, while the private arrow distances and flags keep these values.
		List<string> list = new List<string>();
		list.Add("On");
		list.Add("Off");
		this.obstablesValues = list;
		this.aiArrowPosition = 170f;
		this.lapsArrowPosition = 60f;
		this.canMove = true;
		this.canChange = true;
	}

	public UILabel aiLabel;

	public UILabel obstablesLabel;

	public UILabel lapsLabel;

	public List<string> aiValues;

	public List<string> obstablesValues;

	public List<int> allowedLaps;

	public GameObject cursor;

	public GameObject[] trackIcons;

	public GameObject mainMenu;

	private GameManager gameManager;

	private MenuManager menuManager;

	private MenuBehaviour menuBehaviour;

	private DirectorUp directorUp;

	private static int globalPlayers = 8;

	/// <summary>
	/// The focused row, compared by reference with the three labels.
	/// </summary>
	private UILabel selected;

	private int aiIndex;

	private int obstablesIndex;

	private int lapsIndex;

	private Transform cursorLeftArrow;

	private Transform cursorRightArrow;

	private float aiArrowPosition;

	private float lapsArrowPosition;

	private bool canMove;

	private bool canChange;
}
