/*
 * Each track button checks on enable whether its track is unlocked. While it is hovered,
 * confirming writes its scene, name and index to GameManager and opens the next menu. A random
 * button first copies those three values from another unlocked selector in the scene. For RALLY
 * and NASCAR it only marks locked tracks and handles no input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrackSelector : MonoBehaviour
{
	private void OnEnable()
	{
		this.gameManager = GameManager.Instance;
		this.gameMaster = GameMaster.Instance;
		this.menuManager = (UnityEngine.Object.FindObjectOfType(typeof(MenuManager)) as MenuManager);
		// The MenuBehaviour is taken from the parent or, failing that, from the grandparent.
		this.menuBehaviour = base.transform.parent.GetComponent<MenuBehaviour>();
		if (this.menuBehaviour == null)
		{
			this.menuBehaviour = base.transform.parent.parent.GetComponent<MenuBehaviour>();
		}
		this.button = base.GetComponent<UIButton>();
		this.col = base.GetComponent<BoxCollider>();
		if (this.gameMaster.gameType == GameType.F1)
		{
			// A track is locked while unlock progress is below requiredDifficulty cast to int. F1
			// uses lastUnlockedCircuit and other types use lastUnlock. RALLY and NASCAR keep the
			// button clickable and only show the lock overlay.
			if (this.gameMaster.lastUnlockedCircuit < (int)this.requiredDifficulty)
			{
				this.col.enabled = false;
				this.button.state = UIButtonColor.State.Disabled;
				this.locked.SetActive(true);
			}
		}
		else if (this.gameMaster.lastUnlock < (int)this.requiredDifficulty)
		{
			if (this.gameMaster.gameType != GameType.RALLY && this.gameMaster.gameType != GameType.NASCAR)
			{
				this.col.enabled = false;
				this.button.state = UIButtonColor.State.Disabled;
			}
			this.locked.SetActive(true);
		}
	}

	private void Update()
	{
		if (this.gameMaster.gameType != GameType.RALLY && this.gameMaster.gameType != GameType.NASCAR)
		{
			if (this.button.state == UIButtonColor.State.Hover)
			{
				this.trackIcon.enabled = true;
				if (this.menuManager.Confirm())
				{
					if (this.random)
					{
						// Drops locked selectors using the OnEnable rule: lastUnlock for OR,
						// lastUnlockedCircuit for F1, RALLY and NASCAR. Removal is a second pass
						// because the list can't change during foreach. The int Range overload
						// excludes its upper bound, so any remaining index can be picked.
						List<TrackSelector> list = new List<TrackSelector>((UnityEngine.Object.FindObjectsOfType(typeof(TrackSelector)) as TrackSelector[]));
						List<TrackSelector> list2 = new List<TrackSelector>();
						list.Remove(this);
						foreach (TrackSelector trackSelector in list)
						{
							if (this.gameMaster.gameType == GameType.OR)
							{
								if (this.gameMaster.lastUnlock < (int)trackSelector.requiredDifficulty)
								{
									list2.Add(trackSelector);
								}
							}
							else if (this.gameMaster.gameType == GameType.F1 || this.gameMaster.gameType == GameType.RALLY || this.gameMaster.gameType == GameType.NASCAR)
							{
								if (this.gameMaster.lastUnlockedCircuit < (int)trackSelector.requiredDifficulty)
								{
									list2.Add(trackSelector);
								}
							}
						}
						foreach (TrackSelector item in list2)
						{
							list.Remove(item);
						}
						TrackSelector trackSelector2 = list[UnityEngine.Random.Range(0, list.Count)];
						this.sceneName = trackSelector2.sceneName;
						this.trackName = trackSelector2.trackName;
						this.trackIndex = trackSelector2.trackIndex;
					}
					this.gameManager.GameplayMode = GameMode.Multiplayer;
					this.gameManager.NextScene = this.sceneName;
					this.gameManager.StageName = this.trackName;
					this.gameManager.StageIndex = this.trackIndex;
					this.menuManager.ChangeMenu(this.menuBehaviour._nextMenu[0], true);
				}
			}
			else
			{
				this.trackIcon.enabled = false;
			}
			if (this.menuManager.Cancel())
			{
				this.menuManager.ChangeMenu(this.menuBehaviour._lastMenu, true);
			}
		}
	}

	private static int globalPlayers = 8;

	public bool random;

	public string sceneName;

	public string trackName;

	public int trackIndex;

	public Difficulty requiredDifficulty;

	public GameObject locked;

	public TweenRotation trackIcon;

	private MenuManager menuManager;

	private GameManager gameManager;

	private GameMaster gameMaster;

	private MenuBehaviour menuBehaviour;

	private UIButton button;

	private BoxCollider col;
}
