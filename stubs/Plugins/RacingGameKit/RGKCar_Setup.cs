// Stand-in for Racing Game Kit's RGKCar_Setup, on each car: the car's engine, wheel, lights and
// nitro settings. It holds the values; RGKCar_Engine spends the nitro.
using UnityEngine;

namespace RacingGameKit.RGKCar
{
    public class RGKCar_Setup : MonoBehaviour
    {
        [System.Serializable]
        public class EngineSettings
        {
            public float ClutchTime;
            public float GearFinalRatio;
            public float EngineMaxTorque;
            public float EngineMaxRPM;
            public bool Automatic;
            public bool AutoReverse;
        }

        [System.Serializable]
        public class WheelSettings
        {
            public float FrontBrakeTorque;
            public float RearBrakeTorque;
            public float HandBrakeTorque;
            public float HandBrakeTorqueFront;
        }

        [System.Serializable]
        public class LightsSettings
        {
            public bool LightsOn;
        }

        [System.Serializable]
        public class NitroSettings
        {
            public bool NitroEnable;
            public float NitroLeft;
            public float InitialAmount;
            public float RefillSpeed;
            public float ForceAdd;
            public float ForceBalance;
            public bool stockNitros;
            public int nitroStockLeft;
            public int maxNitroStock;
            public float turboMixValue;
            public float SpecialNitroLeft;
            public float SpecialForceAdd;
            public float SpecialForceBalance;
        }

        public EngineSettings EngineData = new EngineSettings();
        public WheelSettings WheelData = new WheelSettings();
        public LightsSettings LightsData = new LightsSettings();
        public NitroSettings Nitro = new NitroSettings();
    }
}
