// Stand-in for the Unity engine: Input, a scripted keyboard and pads. The host holds, releases
// or taps keys and buttons by name (a KeyCode name such as "Return" or "Joystick1Button0", or a
// button name of the game's input settings) and sets axes; the state is latched per frame.
// Unknown names read 0 (Unity would throw for an axis it does not know).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> taps = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> current = new HashSet<string>();
        static HashSet<string> previous = new HashSet<string>();
        internal static string[] joysticks = new string[0];

        internal static void Hold(string name)
        {
            held.Add(name);
        }

        internal static void Release(string name)
        {
            held.Remove(name);
        }

        internal static void Tap(string name)
        {
            taps.Add(name);
        }

        internal static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        internal static void ReleaseAll()
        {
            held.Clear();
            taps.Clear();
            axes.Clear();
        }

        internal static void BeginFrame()
        {
            previous = current;
            current = new HashSet<string>(held);
            current.UnionWith(taps);
            taps.Clear();
        }

        public static bool GetKey(KeyCode key)
        {
            return current.Contains(key.ToString());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            string n = key.ToString();
            return current.Contains(n) && !previous.Contains(n);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            string n = key.ToString();
            return !current.Contains(n) && previous.Contains(n);
        }

        public static bool GetKey(string name)
        {
            return current.Contains(KeyName(name));
        }

        public static bool GetKeyDown(string name)
        {
            string n = KeyName(name);
            return current.Contains(n) && !previous.Contains(n);
        }

        public static bool GetKeyUp(string name)
        {
            string n = KeyName(name);
            return !current.Contains(n) && previous.Contains(n);
        }

        /// <summary>
        /// A name that matches no KeyCode is used as it stands, so it reads as held only if the
        /// host held that exact string; Unity instead throws for a key name it does not know.
        /// </summary>
        static string KeyName(string name)
        {
            string n = name.Replace(" ", "");
            foreach (string k in Enum.GetNames(typeof(KeyCode)))
            {
                if (string.Equals(k, n, StringComparison.OrdinalIgnoreCase) || string.Equals(k, n + "Arrow", StringComparison.OrdinalIgnoreCase))
                    return k;
            }
            return name;
        }

        public static bool GetButton(string buttonName)
        {
            return current.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return current.Contains(buttonName) && !previous.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return !current.Contains(buttonName) && previous.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>
        /// Returns the same value as GetAxis in this stub, whereas Unity's GetAxisRaw skips the
        /// smoothing that GetAxis applies to keyboard and button axes.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        public static string[] GetJoystickNames()
        {
            return (string[])joysticks.Clone();
        }

        public static bool anyKey
        {
            get { return current.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get
            {
                foreach (string n in current)
                {
                    if (!previous.Contains(n))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Always the origin in this stub, where Unity gives the pointer's position on the screen
        /// in pixels.
        /// </summary>
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey((KeyCode)((int)KeyCode.Mouse0 + button));
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown((KeyCode)((int)KeyCode.Mouse0 + button));
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp((KeyCode)((int)KeyCode.Mouse0 + button));
        }
    }
}
