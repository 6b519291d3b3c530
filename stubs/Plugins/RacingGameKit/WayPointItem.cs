// Stand-in for Racing Game Kit's WayPointItem: one point of the race route, a child of the
// Waypoints object, with its width on each side. With no physics, a car passes the point when the
// host reports that the car entered the point's trigger: the car's Racer_Register counts it.
using UnityEngine;

namespace RacingGameKit
{
    public class WayPointItem : MonoBehaviour
    {
        public float LeftWide;
        public float RightWide;

        // There is no terrain to drop the point onto: it stays where it was placed.
        public void AlignToTerrain()
        {
        }

        void OnTriggerEnter(Collider other)
        {
            Racer_Register racer = other.transform.root.GetComponent<Racer_Register>();
            if (racer != null)
            {
                racer.PassPoint(transform);
            }
        }
    }
}
