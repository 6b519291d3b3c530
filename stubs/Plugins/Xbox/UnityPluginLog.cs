// Stand-in for the Xbox One plugin's UnityPluginLog: the plugin's own log. This stand-in writes
// nothing to it, so OnLog is never raised.
using System;

namespace UnityPluginLog
{
    public enum LogChannels
    {
        Error,
        UserReportedError,
        ERROR,
        PERF,
    }

    public static class PluginLogManager
    {
        public static event Action<LogChannels, string> OnLog;

        public static void Create(string logFile)
        {
        }
    }
}
