using UnityEngine;

/// <summary>
/// Add this component to a Collider to change modes when a car hits it
/// </summary>
public class ArcadeColliderSettings : MonoBehaviour
{
    public bool disableArcadeOnThisCollider;
    public int waypointIncrement;

    public GameObject enableTriggerGameObject;
}
