// Stand-in for Steamworks.NET's SteamAPI, CallResult<T>, Callback<T> and SteamAPICall_t:
// a Steam client that is running. A call result is delivered to its handler on the next
// SteamAPI.RunCallbacks() (SteamManager runs callbacks every frame). The host can cut the client's
// connection (Offline): then the online calls fail with an IO failure.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        static ulong lastCall;
        static Dictionary<ulong, object> results = new Dictionary<ulong, object>();
        static List<Action> pending = new List<Action>();

        // Not the Steamworks API: the host cuts or restores the connection to Steam's servers
        public static bool Offline;

        public static bool Init()
        {
            return true;
        }

        public static void RunCallbacks()
        {
            List<Action> due = pending;
            pending = new List<Action>();
            foreach (Action dispatch in due)
                dispatch();
        }

        // A finished call whose result waits for its CallResult
        internal static SteamAPICall_t Complete(object result)
        {
            lastCall++;
            results[lastCall] = result;
            return new SteamAPICall_t(lastCall);
        }

        internal static void Queue(Action dispatch)
        {
            pending.Add(dispatch);
        }

        internal static object TakeResult(SteamAPICall_t call)
        {
            object result;
            if (results.TryGetValue(call.m_SteamAPICall, out result))
                results.Remove(call.m_SteamAPICall);
            return result;
        }
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;

        public SteamAPICall_t(ulong value)
        {
            m_SteamAPICall = value;
        }
    }

    public class CallResult<T>
    {
        SteamAPICall_t call;

        // A later Set replaces the call that is still waiting, as in Steam
        public void Set(SteamAPICall_t hAPICall, Action<T, bool> func)
        {
            call = hAPICall;
            SteamAPI.Queue(() =>
            {
                object result = SteamAPI.TakeResult(hAPICall);
                if (call.m_SteamAPICall != hAPICall.m_SteamAPICall)
                    return;
                if (result == null)
                    func(default(T), true);
                else
                    func((T)result, false);
            });
        }
    }

    public class Callback<T>
    {
    }

    public struct GameOverlayActivated_t
    {
    }
}
