/*
 * Inspector data pairing an object with an animation clip and a start delay in seconds.
 */
using UnityEngine;

[System.Serializable]
public class TriggerItem
{
    public GameObject objectRef;
    public AnimationClip animationClipRef;
    public float secondsDelayAnimation;
}
