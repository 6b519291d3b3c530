// Stand-in for Racing Game Kit's RGKCar_Wheel: a car's wheel; there is no physics, and the code
// uses it only as a field type.
using UnityEngine;

namespace RacingGameKit.RGKCar
{
    public class RGKCar_Wheel : MonoBehaviour
    {
    }
}
