// Stand-in for Racing Game Kit's WayPointManager: marks the object (e.g. "_WayPoints") whose
// children, in order, are the race's WayPointItem points.
using UnityEngine;

namespace RacingGameKit
{
    public class WayPointManager : MonoBehaviour
    {
    }
}
