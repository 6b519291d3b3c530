// Stand-in for the Unity engine: PlayerPrefs, kept in the file PlayerPrefs.txt under
// Application.persistentDataPath (one line a key: type, key and value, tab-separated).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                    Load();
                return values;
            }
        }

        static void Load()
        {
            values = new Dictionary<string, object>();
            loadedFrom = FilePath;
            if (!File.Exists(loadedFrom))
                return;
            foreach (string line in File.ReadAllLines(loadedFrom, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                if (parts[0] == "int")
                    values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[0] == "float")
                    values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else
                    values[key] = value;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                    sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : pair.Value.ToString();
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every set writes the whole file at once, so values survive even without a call to
            // Save; Unity writes PlayerPrefs to disk only on Save or when the application quits.
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
