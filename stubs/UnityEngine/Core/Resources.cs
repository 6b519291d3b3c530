// Stand-in for the Unity engine: Resources and TextAsset. Load finds an asset that the host
// registered under the path, or a text file under the Resources folder next to the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        internal static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset))
                return asset;
            if (systemTypeInstance != typeof(TextAsset) && systemTypeInstance != typeof(Object))
                return null;
            foreach (string ext in new[] { ".txt", ".csv", ".json", ".bytes", ".xml" })
            {
                string file = Path.Combine(Folder, path + ext);
                if (File.Exists(file))
                {
                    TextAsset text = new TextAsset(File.ReadAllText(file));
                    text.name = Path.GetFileName(path);
                    return text;
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string prefix = path.TrimEnd('/') + "/";
            foreach (KeyValuePair<string, Object> pair in assets)
            {
                if ((pair.Key.StartsWith(prefix) || path == "") && pair.Value is T)
                    list.Add((T)pair.Value);
            }
            return list.ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T), true, true))
                list.Add((T)o);
            return list.ToArray();
        }

        /// <summary>
        /// Finished at once and frees nothing in this stub, where Unity unloads assets that nothing
        /// references any more and completes over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }

        public byte[] bytes
        {
            // These are the UTF-8 bytes of the text read from the file, so a binary .bytes file
            // comes back altered; Unity gives the file's raw bytes.
            get { return System.Text.Encoding.UTF8.GetBytes(content); }
        }

        public override string ToString()
        {
            return content;
        }
    }
}
