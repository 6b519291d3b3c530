// Stand-in for Steamworks.NET's SteamFriends and CSteamID: the Steam client has one local user,
// "Player", with no friends.
namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong value)
        {
            m_SteamID = value;
        }
    }

    public static class SteamFriends
    {
        internal static readonly CSteamID localUser = new CSteamID(76561197960265729);
        const string personaName = "Player";

        public static string GetPersonaName()
        {
            return personaName;
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            if (steamIDFriend.m_SteamID == localUser.m_SteamID)
                return personaName;
            return "[unknown]";
        }
    }
}
