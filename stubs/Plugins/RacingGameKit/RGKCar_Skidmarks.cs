// Stand-in for Racing Game Kit's RGKCar_Skidmarks, the skid marks drawn under the cars, with the
// project's FindCarControllers() that collects the cars to draw them for; nothing is drawn.
using UnityEngine;

namespace RacingGameKit.RGKCar
{
    public class RGKCar_Skidmarks : MonoBehaviour
    {
        private CarController[] carControllers = new CarController[0];

        public void FindCarControllers()
        {
            carControllers = FindObjectsOfType<CarController>();
        }
    }
}
