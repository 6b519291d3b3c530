// Stand-in for the PathCreation examples' PathFollower: src only names the type (a field of
// CarController).
using UnityEngine;

namespace PathCreation.Examples
{
    public class PathFollower : MonoBehaviour
    {
    }
}
