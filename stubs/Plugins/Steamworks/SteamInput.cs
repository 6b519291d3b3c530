// Stand-in for Steamworks.NET's SteamInput: no controller is connected through Steam Input, so
// every gamepad index gives the zero handle; vibration does nothing.
namespace Steamworks
{
    public enum ESteamInputType
    {
        k_ESteamInputType_Unknown,
        k_ESteamInputType_SteamController,
        k_ESteamInputType_XBox360Controller,
        k_ESteamInputType_XBoxOneController,
        k_ESteamInputType_GenericGamepad,
        k_ESteamInputType_PS4Controller,
    }

    public struct InputHandle_t
    {
        public ulong m_InputHandle;

        public InputHandle_t(ulong value)
        {
            m_InputHandle = value;
        }

        public static bool operator ==(InputHandle_t x, InputHandle_t y)
        {
            return x.m_InputHandle == y.m_InputHandle;
        }

        public static bool operator !=(InputHandle_t x, InputHandle_t y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is InputHandle_t && this == (InputHandle_t)other;
        }

        public override int GetHashCode()
        {
            return m_InputHandle.GetHashCode();
        }
    }

    public static class SteamInput
    {
        public static InputHandle_t GetControllerForGamepadIndex(int nIndex)
        {
            return new InputHandle_t(0);
        }

        /// <summary>
        /// Always Unknown in this stub; Steamworks gives the type of the controller behind the
        /// handle, such as XBoxOneController.
        /// </summary>
        public static ESteamInputType GetInputTypeForHandle(InputHandle_t inputHandle)
        {
            return ESteamInputType.k_ESteamInputType_Unknown;
        }

        public static void TriggerVibration(InputHandle_t inputHandle, ushort usLeftSpeed, ushort usRightSpeed)
        {
        }
    }
}
