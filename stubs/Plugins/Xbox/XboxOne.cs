// Stand-in for Unity's Xbox One player module (UnityEngine.XboxOne): the system's events that the
// game subscribes to. The console's system raises them (the host's part): the game is constrained
// while the guide is open, and a pad is connected or lost (indices from 1).
namespace UnityEngine.XboxOne
{
    public static class XboxOnePLM
    {
        public delegate void ResourceAvailabilityChangedEventHandler(bool amConstrained);

        public static event ResourceAvailabilityChangedEventHandler OnResourceAvailabilityChangedEvent;

        public static void RaiseResourceAvailabilityChanged(bool amConstrained)
        {
            if (OnResourceAvailabilityChangedEvent != null)
                OnResourceAvailabilityChangedEvent(amConstrained);
        }
    }

    public static class XboxOneInput
    {
        public delegate void GamepadStateChangeEventHandler(uint index, bool isConnected);

        public static event GamepadStateChangeEventHandler OnGamepadStateChange;

        public static void RaiseGamepadStateChange(uint index, bool isConnected)
        {
            if (OnGamepadStateChange != null)
                OnGamepadStateChange(index, isConnected);
        }
    }
}
