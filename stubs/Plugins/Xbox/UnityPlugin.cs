// Stand-in for the Xbox One plugin's UnityPlugin namespace: async status and reputation feedback
// types, and the error this console's online services give (the network cannot be reached).
namespace UnityPlugin
{
    public enum AsyncStatus
    {
        Error,
    }

    public enum ReputationFeedbackType
    {
        CHEATING_EXPLOITING,
    }

    internal static class XboxLive
    {
        // HRESULT_FROM_WIN32(ERROR_NETWORK_UNREACHABLE)
        internal const int Offline = unchecked((int)0x800704CF);
    }
}
