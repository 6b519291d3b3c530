/*
 * Keeps one static, in-memory store of int, float and string values keyed by name, and saves it as
 * a binary file under the app's persistent data path. Awake loads that file into the store. The
 * Get, Set and Delete methods read and change the store, and Save writes the whole store back to
 * disk. WriteSaveFile and ReadSaveFile must share one layout: for each type a count and then that
 * many key/value records, in the order int, float, string. GetFileBytes returns the saved file as
 * raw bytes, and two properties report the Steam cloud setting for the account and for the app.
 */
using System.Collections.Generic;
using UnityEngine;

using Steamworks;

using System.IO;
using System.Linq;

public class SteamCloud : MonoBehaviour
{
    // Saving & Loading
    [System.Serializable]
    public class SteamSaveFile
    {
        /// <summary>
        /// Each value type has its own table, so one key name can be held under several types at
        /// once.
        /// </summary>
        public Dictionary<string, int> savedInt = new Dictionary<string, int>();
        public Dictionary<string, float> savedFloat = new Dictionary<string, float>();
        public Dictionary<string, string> savedString = new Dictionary<string, string>();
    }

    /// <summary>
    /// This is appended directly to Application.persistentDataPath, so it includes its own leading
    /// slash.
    /// </summary>
    public static string filename = "/config_racing.sav";

    /// <summary>
    /// Null until Awake, Save or InsertSettingsData creates it. While it is null, the Set methods
    /// do nothing and the Get methods return their defaults.
    /// </summary>
    private static SteamSaveFile currentUserData;

    /// <summary>
    /// Returns the live store rather than a copy, so changes made through it are written by the
    /// next Save.
    /// </summary>
    public static SteamSaveFile GetCurrentUserData()
    {
        if (currentUserData != null)
            return currentUserData;
        else
            return null;
    }

    public static bool IsEnabledForAccount
    {
        get { return SteamRemoteStorage.IsCloudEnabledForAccount(); }
    }

    public static bool IsEnabledForApp
    {
        get { return SteamRemoteStorage.IsCloudEnabledForApp(); }
    }

    /// <summary>
    /// If there is no store yet, an empty one is created and written, which produces a file holding
    /// three zero counts.
    /// </summary>
    public static void Save()
    {
        if (currentUserData == null)
            currentUserData = new SteamSaveFile();

        // FileMode.Create truncates any existing file, so each Save rewrites the whole store
        // instead of appending to it.
        FileStream file = new FileStream(Application.persistentDataPath + filename, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(file);

        WriteSaveFile(writer, currentUserData);
        // Closing the writer also closes the underlying FileStream, which flushes the written
        // bytes to disk.
        writer.Close();
    }

    /// <summary>
    /// _filename is appended to the persistent data path in the same way as filename. A missing
    /// file is logged and returns null, so the caller keeps whatever store it already had.
    /// </summary>
    public static SteamSaveFile Load(string _filename)
    {
        if (File.Exists(Application.persistentDataPath + _filename))
        {
            FileStream file = new FileStream(Application.persistentDataPath + _filename, FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            SteamSaveFile save = ReadSaveFile(reader);
            reader.Close();
            return save;
        }
        else
        {
            Debug.LogError("[SteamLoad] File not found.");
            return null;
        }
    }

    /// <summary>
    /// The layout must match ReadSaveFile exactly. Each section is a 32-bit count followed by its
    /// records; BinaryWriter length-prefixes every string, so keys need no delimiters.
    /// </summary>
    private static void WriteSaveFile(BinaryWriter writer, SteamSaveFile data)
    {
        writer.Write(data.savedInt.Count);
        foreach (KeyValuePair<string, int> pair in data.savedInt)
        {
            writer.Write(pair.Key);
            writer.Write(pair.Value);
        }

        writer.Write(data.savedFloat.Count);
        foreach (KeyValuePair<string, float> pair in data.savedFloat)
        {
            writer.Write(pair.Key);
            writer.Write(pair.Value);
        }

        writer.Write(data.savedString.Count);
        foreach (KeyValuePair<string, string> pair in data.savedString)
        {
            writer.Write(pair.Key);
            // A boolean flag comes before each string value so that null values survive the round
            // trip. BinaryWriter.Write(string) does not accept null.
            writer.Write(pair.Value != null);
            if (pair.Value != null)
                writer.Write(pair.Value);
        }
    }

    /// <summary>
    /// Reads the three sections in the same order WriteSaveFile wrote them. A file shorter than its
    /// counts promise makes the reader throw EndOfStreamException partway through.
    /// </summary>
    private static SteamSaveFile ReadSaveFile(BinaryReader reader)
    {
        SteamSaveFile data = new SteamSaveFile();

        int count = reader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            string key = reader.ReadString();
            // Assigning through the indexer means a repeated key keeps its last value instead of
            // throwing.
            data.savedInt[key] = reader.ReadInt32();
        }

        count = reader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            string key = reader.ReadString();
            data.savedFloat[key] = reader.ReadSingle();
        }

        count = reader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            string key = reader.ReadString();
            bool hasValue = reader.ReadBoolean();
            data.savedString[key] = hasValue ? reader.ReadString() : null;
        }

        return data;
    }

    /// <summary>
    /// Reads the save file on disk, not the in-memory store, so values from Set calls made after
    /// the last Save are not included.
    /// </summary>
    public static byte[] GetFileBytes()
    {
        if (File.Exists(Application.persistentDataPath + filename))
        {
            return File.ReadAllBytes(Application.persistentDataPath + filename);
        }
        else
        {
            Debug.LogError("[GetFileBytes] File not found.");
            return null;
        }
    }

    public static void InsertSettingsData(float _effectsVolume, float _musicVolume, int _resolutionIndex, int _fullscreen, int _quality, int _language)
    {
        if (currentUserData == null)
            currentUserData = new SteamSaveFile();
    }

    /// <summary>
    /// Starts with an empty store so Get and Set work even when no file exists, then swaps in the
    /// loaded store if a file is found.
    /// </summary>
    private void Awake()
    {
        if (currentUserData == null)
            currentUserData = new SteamSaveFile();

        SteamSaveFile loaded = Load(filename);
        if (loaded != null)
            currentUserData = loaded;

        // Logs two float settings. A key that is not stored shows the default value of 0.
        Debug.Log("\nEffects Volume: " + GetFloat("effectsVolume").ToString()
                 + "\nMusic Volume: " + GetFloat("musicVolume").ToString());
    }

    /** Extended Save **/
    public static bool HasKey(string key)
    {
        // Checks the int, float and string tables in turn; a key found in any one of them counts
        // as present.
        if (currentUserData.savedInt.ContainsKey(key))
            return true;
        if (currentUserData.savedFloat.ContainsKey(key))
            return true;
        if (currentUserData.savedString.ContainsKey(key))
            return true;

        return false;
    }

    /// <summary>
    /// Returns defaultValue when the store is missing and when the key is absent from this type's
    /// table. Values are never converted between types: for example, SetInt("x", 5) followed by
    /// GetFloat("x") returns 0.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0)
    {
        if (currentUserData != null)
        {
            if (currentUserData.savedInt.ContainsKey(key))
                return (int)currentUserData.savedInt[key];
            else
                return defaultValue;
        }
        else
        {
            return defaultValue;
        }
    }

    public static float GetFloat(string key, float defaultValue = 0)
    {
        if (currentUserData != null)
        {
            if (currentUserData.savedFloat.ContainsKey(key))
                return (float)currentUserData.savedFloat[key];
            else
                return defaultValue;
        }
        else
        {
            return defaultValue;
        }
    }

    public static string GetString(string key, string defaultValue = "")
    {
        if (currentUserData != null)
        {
            if (currentUserData.savedString.ContainsKey(key))
                return (string)currentUserData.savedString[key];
            else
                return defaultValue;
        }
        else
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// The Set methods add or overwrite values in memory only; nothing reaches disk until Save is
    /// called.
    /// </summary>
    public static void SetInt(string key, int setValue)
    {
        if (currentUserData != null)
        {
            if (currentUserData.savedInt.ContainsKey(key))
                currentUserData.savedInt[key] = setValue;
            else
                currentUserData.savedInt.Add(key, setValue);
        }
    }

    public static void SetFloat(string key, float setValue)
    {
        if (currentUserData != null)
        {
            if (currentUserData.savedFloat.ContainsKey(key))
                currentUserData.savedFloat[key] = setValue;
            else
                currentUserData.savedFloat.Add(key, setValue);
        }
    }

    public static void SetString(string key, string setValue)
    {
        if (currentUserData != null)
        {
            if (currentUserData.savedString.ContainsKey(key))
                currentUserData.savedString[key] = setValue;
            else
                currentUserData.savedString.Add(key, setValue);
        }
    }

    /// <summary>
    /// Empties all three tables in memory; the file keeps its old contents until the next Save.
    /// </summary>
    public static void DeleteData()
    {
        currentUserData.savedFloat.Clear();
        currentUserData.savedInt.Clear();
        currentUserData.savedString.Clear();
    }

    /// <summary>
    /// Removes the key from every table that holds it, because the same name may be stored under
    /// more than one type.
    /// </summary>
    public static void DeleteKey(string keyToDel)
    {
        if (currentUserData.savedInt.ContainsKey(keyToDel))
            currentUserData.savedInt.Remove(keyToDel);
        if (currentUserData.savedFloat.ContainsKey(keyToDel))
            currentUserData.savedFloat.Remove(keyToDel);
        if (currentUserData.savedString.ContainsKey(keyToDel))
            currentUserData.savedString.Remove(keyToDel);
    }
}
