/*
 * Sets every Animation state's speed to velocidad at start and, when animacionAleatoria is on and
 * two or more states exist, plays one state's clip picked at random.
 */
using System;
using UnityEngine;

public class AnimationSpeed : MonoBehaviour
{
	public float velocidad = 1f;
	public bool animacionAleatoria = false;

	string[] animationNames;
	
	// Use this for initialization
	void Start ()
	{
		int numAnim = 0;
		foreach (AnimationState state in GetComponent<Animation>()) {
			state.speed = velocidad;
			numAnim++;
		}

		if(numAnim > 1 && animacionAleatoria) {
			animationNames = new string[numAnim];
			int i = 0;
			foreach (AnimationState state in GetComponent<Animation>()) {
				animationNames[i] = state.name;
				i++;
			}

			// Integer Random.Range excludes its maximum, so the index stays within 0 to numAnim -
			// 1.
			GetComponent<Animation>().clip = GetComponent<Animation>()[animationNames[UnityEngine.Random.Range(0, numAnim)]].clip;
			GetComponent<Animation>().Play();
		}
	}
}
