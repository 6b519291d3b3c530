/*
 * Disables the sibling component fetched by the string name "Halo", cast to Behaviour.
 */
using UnityEngine;

public class F1DisableHalo : MonoBehaviour 
{
	public void DisableHalo()
	{
		((Behaviour)GetComponent("Halo")).enabled = false;
	}
}
