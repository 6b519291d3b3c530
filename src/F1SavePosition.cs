/*
 * Caches the GameManager and GameMaster singletons when the component starts, next to an
 * Inspector-set target position.
 */
using UnityEngine;

using RacingGameKit;

public class F1SavePosition : MonoBehaviour 
{
    #region PRIVATE_MEMBERS
    private bool done;
	private UILabel nameLabel;
	private GameManager gameManager;
	private GameMaster gameMaster;
	#endregion

	#region PUBLIC_MEMBERS
	public int targetPosition;
	#endregion
	#region MONO_BEHAVIOUR

    #region START
    void Start()
	{
		gameManager = GameManager.Instance;
		gameMaster = GameMaster.Instance;
	}
	#endregion 
	
	#endregion
}
