// Stand-in for Racing Game Kit's RGKCar_Engine, on each car: the driver's controls and the
// engine's state as the car's controller sets them; there is no physics, so it moves nothing.
// It spends the nitro of the car's RGKCar_Setup, one unit a second: Nitro.NitroLeft while
// UseNitro, Nitro.SpecialNitroLeft while UseSpecialNitro with autoSpendNitro.
using UnityEngine;

namespace RacingGameKit.RGKCar
{
    public class RGKCar_Engine : MonoBehaviour
    {
        public float throttle;
        public float brake;
        public float steer;
        public float handbrake;
        public int Gear;
        public float RPM;
        public float SpeedAsKM;
        public bool UseNitro;
        public bool UseSpecialNitro;
        public bool autoSpendNitro;

        private RGKCar_Setup setup;

        public float SpeedAsMile
        {
            get { return SpeedAsKM * 0.621371f; }
        }

        void Update()
        {
            if (setup == null)
            {
                setup = GetComponent<RGKCar_Setup>();
                if (setup == null)
                {
                    return;
                }
            }
            if (UseNitro)
            {
                setup.Nitro.NitroLeft = Mathf.Max(0f, setup.Nitro.NitroLeft - Time.deltaTime);
            }
            if (UseSpecialNitro && autoSpendNitro)
            {
                setup.Nitro.SpecialNitroLeft = Mathf.Max(0f, setup.Nitro.SpecialNitroLeft - Time.deltaTime);
            }
        }
    }
}
