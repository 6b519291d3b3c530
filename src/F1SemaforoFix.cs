/*
 * Lets the attached animation play, then stops it delayTime seconds after it is first seen
 * playing, turning off the child halos as well. Update then keeps the animation off if anything
 * re-enables it.
 */
using UnityEngine;

public class F1SemaforoFix : MonoBehaviour 
{
    #region PRIVATE_MEMBERS
    private bool bDisabled;
	private bool canWork;
	#endregion
	
	#region PUBLIC_MEMBERS
	public float delayTime;
	#endregion
	private Animation animationComponent;

	#region MONO_BEHAVIOUR

    #region START
    void Start() 
	{
		animationComponent = GetComponent<Animation>();
		bDisabled = false;
		canWork = false;
	}
	#endregion

    #region UPDATE
    void Update() 
	{
		if(!canWork)
		{
			// The timer starts on the first frame the animation is seen playing, not at Start.
			if(animationComponent.isPlaying)
			{
				canWork = true;
				Invoke("DisableAnimation", delayTime);
			}
		}
		else
		{
			// After the timed disable, a re-enabled animation is switched off again and the halos
			// are turned off again.
			if(bDisabled && (animationComponent.enabled))
			{
				animationComponent.enabled = false;
				foreach (F1DisableHalo currentElement in GetComponentsInChildren<F1DisableHalo>())
				{
					currentElement.DisableHalo();
				}
			}
		}
	}
	#endregion

	#endregion

	#region CUSTOM_FUNCTIONS

    #region DISABLE_ANIMATION
    void DisableAnimation()
	{
		Debug.Log("Semaforo desactivado");
		animationComponent.enabled = false;
		bDisabled = true;
		
		foreach (F1DisableHalo currentElement in GetComponentsInChildren<F1DisableHalo>())
		{
			currentElement.DisableHalo();
		}
	}
	#endregion

	#endregion
}
