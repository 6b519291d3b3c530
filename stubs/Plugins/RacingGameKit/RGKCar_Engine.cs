// Stand-in for Racing Game Kit's RGKCar_Engine, on each car: the driver's controls as the car's
// controller sets them, and a plain engine model without positions or wheel physics. The throttle
// raises SpeedAsKM (torque x gear x final drive of the car's RGKCar_Setup) up to the speed at which
// the gear reaches EngineMaxRPM, the nitro's force adding to the engine's push (Nitro.ForceAdd while
// UseNitro, Nitro.SpecialForceAdd while UseSpecialNitro); without throttle the speed falls slowly,
// and the brake and handbrake torques slow it. RPM follows the speed in the current gear (0 in
// neutral); automatic gears leave neutral with the throttle and shift up and down at RPM limits,
// manual ones stay as the controller sets them. It spends the nitro, one unit a second:
// Nitro.NitroLeft while UseNitro, Nitro.SpecialNitroLeft while UseSpecialNitro with autoSpendNitro.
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

        // Reverse, neutral, then the forward gears
        private static readonly float[] gearRatios = { 3.0f, 0f, 2.9f, 2.0f, 1.5f, 1.2f, 1.0f, 0.85f };
        private const float wheelRadius = 0.34f;
        // Km/h per revolution a minute of the wheels (2 pi x radius x 60 / 1000)
        private const float kmhPerRPM = 0.1282f;
        private const float mass = 1200f;
        private const float coastKmh = 7.2f;
        private const float shiftUpRPM = 0.9f;
        private const float shiftDownRPM = 0.45f;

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
            Run(setup.EngineData, setup.WheelData, setup.Nitro);
        }

        void Run(RGKCar_Setup.EngineSettings data, RGKCar_Setup.WheelSettings wheels, RGKCar_Setup.NitroSettings nitro)
        {
            int top = gearRatios.Length - 2;
            if (data.Automatic)
            {
                if (Gear == 0 && throttle > 0f)
                {
                    Gear = 1;
                }
                else if (Gear > 0 && Gear < top && RPM > data.EngineMaxRPM * shiftUpRPM)
                {
                    Gear++;
                }
                else if (Gear > 1 && RPM < data.EngineMaxRPM * shiftDownRPM)
                {
                    Gear--;
                }
            }

            // The engine's turns per wheel turn
            float drive = gearRatios[Mathf.Clamp(Gear, -1, top) + 1] * data.GearFinalRatio;
            float speed = SpeedAsKM;
            if (throttle > 0f && drive > 0f)
            {
                float gearTop = data.EngineMaxRPM / drive * kmhPerRPM;
                if (speed < gearTop)
                {
                    float force = throttle * data.EngineMaxTorque * drive / wheelRadius +
                        (UseNitro ? nitro.ForceAdd : 0f) + (UseSpecialNitro ? nitro.SpecialForceAdd : 0f);
                    speed = Mathf.Min(gearTop, speed + force / mass * 3.6f * Time.deltaTime);
                }
            }
            else
            {
                speed -= coastKmh * Time.deltaTime;
            }
            float brakeTorque = brake * (wheels.FrontBrakeTorque + wheels.RearBrakeTorque) +
                handbrake * (wheels.HandBrakeTorqueFront + wheels.HandBrakeTorque);
            speed -= brakeTorque / wheelRadius / mass * 3.6f * Time.deltaTime;

            SpeedAsKM = Mathf.Max(0f, speed);
            RPM = SpeedAsKM / kmhPerRPM * drive;
        }
    }
}
