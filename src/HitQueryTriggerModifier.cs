using UnityEngine;

// Marks a trigger collider: DirectorUp adds one to every trigger of the scene. Nothing reads it.
public class HitQueryTriggerModifier : MonoBehaviour
{
}
