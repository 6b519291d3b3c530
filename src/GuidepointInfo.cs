using UnityEngine;

public class GuidepointInfo : MonoBehaviour
{
    public int orden;
    public int guidepointDistance = 50;

    void OnDrawGizmosSelected()
    {
        // Display the guidepoint radius when selected
        Gizmos.DrawWireSphere(transform.position, guidepointDistance);
    }
}
