// Stand-in for the Unity engine: Debug, which prints the log through the host.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return false; }
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Host.Print("[log] " + Text(message));
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Host.Print("[warning] " + Text(message));
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Host.Print("[error] " + Text(message));
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Host.Print("[exception] " + exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        /// <summary>
        /// Checked on every call in this stub; Unity strips Debug.Assert calls from builds where
        /// UNITY_ASSERTIONS is not defined.
        /// </summary>
        public static void Assert(bool condition)
        {
            if (!condition)
                LogError("Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
                LogError(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true)
        {
        }

        public static void Break()
        {
        }
    }
}
