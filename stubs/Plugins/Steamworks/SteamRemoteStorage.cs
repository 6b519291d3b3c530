// Stand-in for Steamworks.NET's SteamRemoteStorage: Steam Cloud is on for the account and for the
// app, so the game's SteamCloud keeps the saves in its file.
namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        public static bool IsCloudEnabledForAccount()
        {
            return true;
        }

        public static bool IsCloudEnabledForApp()
        {
            return true;
        }
    }
}
