/*
 * Holds an inspector-set UnityEvent and AnimationCurve, with no behaviour of its own.
 */
using UnityEngine;

public class akjsdf : MonoBehaviour
{
	public UnityEngine.Events.UnityEvent onDie;
	public AnimationCurve curve;
}
