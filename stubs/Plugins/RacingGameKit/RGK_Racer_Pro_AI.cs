// Stand-in for Racing Game Kit's RGK_Racer_Pro_AI, the AI driver on each car, with the project's
// carController and getCurrentWaypoint(). There is no physics: the AI drives nothing, and its car
// passes the race's points only when the host reports it (see WayPointItem).
using UnityEngine;

namespace RacingGameKit.Racers
{
    public class RGK_Racer_Pro_AI : MonoBehaviour
    {
        public CarController carController;

        void Awake()
        {
            if (carController == null)
            {
                carController = GetComponent<CarController>();
            }
        }

        // The index of the last point of the race route that this car passed.
        public int getCurrentWaypoint()
        {
            Racer_Register register = GetComponent<Racer_Register>();
            return register != null ? register.CurrentDistancePointIndex : 0;
        }
    }
}

// Only imported by the code (src/CheckpointArrowController.cs); no type of it is used.
namespace RacingGameKit.AI
{
}
