/*
 * Stores and reads game save values by key, backed by Unity PlayerPrefs and a SteamCloud store.
 * Getters and setters first put a cached bundle prefix in front of the key, found through a scene
 * object named "BundleOptions". Reads go to SteamCloud when it is enabled for both account and
 * app, and to PlayerPrefs otherwise. Writes go to both stores whatever the Steam state, and Save
 * flushes both.
 */
using UnityEngine;
using System.IO.MemoryMappedFiles;



public static class SaveManager {
	
	private static string buildTitle = "saveDir";
	private static string saveNamePrefix = "";
	private static bool isBundle = true;
	private static string dataPath = Application.persistentDataPath + "/SavesDir/";

    public static bool XboxSaveIsInitialized = false;
    public static bool XboxSaveInitFailed = false;
    public static bool XboxSaveDisabled=false;
    public static bool XboxSaveIsReady=false;


    public static bool MicrosftSaveIsInitialized = false;
    public static bool MicrosftSaveIsReady = false;




    /// <summary>
    /// The key is checked as passed, with no bundle prefix added, so callers must pass the full
    /// stored key.
    /// </summary>
    public static bool HasKey(string key)
    {
        if (SteamCloud.IsEnabledForAccount && SteamCloud.IsEnabledForApp)
        {
            return SteamCloud.HasKey(key);
        }

        return PlayerPrefs.HasKey(key);

    }


	
	public static void Initialize () {
		Debug.Log("Initializing SaveManager...");
		// Copies the title directory name from Manager_User into buildTitle.
		buildTitle = Manager_User._titleDirName;
    }

    public static void Unmount () {
    }

	/// <summary>
	/// Clears the cached prefix and re-enables the scene lookup, so the next key access searches
	/// for BundleOptions again, for example after a new map loads.
	/// </summary>
	public static void ResetBundleOptions () {
		saveNamePrefix = "";
		isBundle = true;
	}

	public static string BundleSaveNamePrefix () { // Get the prefix for save keys
		// The lookup runs only while the prefix is empty and the map still counts as a bundle. A
		// non-empty result is cached. An empty result from GetSaveNamePrefix leads to another
		// search on each later call. A missing object sets isBundle false, which stops searching
		// until ResetBundleOptions.
		if (saveNamePrefix == "" && isBundle) {
			GameObject bundleOptions = GameObject.Find("BundleOptions");
			if(bundleOptions != null) {
				saveNamePrefix = bundleOptions.GetComponent<BundleOptions>().GetSaveNamePrefix();
			} else { // Doesn't exist or level is not a bundle map
				isBundle = false;
			}
		}
		return saveNamePrefix;
	}

	//
	// ──────────────────────────────────────────────────────────────────────────────────── I ──────────
	//   :::::: G E T T E R S : :  :   :    :     :        :          :
	// ──────────────────────────────────────────────────────────────────────────────────────────────
	//

	public static int GetInt (string key, int defaultValue = 0) { // Get an int
		// With a prefix of "B1_", key "score" becomes "B1_score", which keeps each bundle map's
		// values apart.
		key = BundleSaveNamePrefix() + key;

        // Steam is used only when enabled for both the account and the app. PlayerPrefs is the
        // fallback.
        if (SteamCloud.IsEnabledForAccount && SteamCloud.IsEnabledForApp)
		{
			var result = SteamCloud.GetInt(key, defaultValue);
			Debug.Log($"[SteamCloud] getInt, key: {key}, value: {result}");
			return result;
		}

		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static float GetFloat (string key, float defaultValue = 0) { // Get a float

		key = BundleSaveNamePrefix() + key;

        if (SteamCloud.IsEnabledForAccount && SteamCloud.IsEnabledForApp)
        {
            var result = SteamCloud.GetFloat(key, defaultValue);
            Debug.Log($"[SteamCloud] getFloat, key: {key}, value: {result}");
            return result;
        }
        

        return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static string GetString (string key, string defaultValue = "") { // Get a string
		key = BundleSaveNamePrefix() + key;
        
        if (SteamCloud.IsEnabledForAccount && SteamCloud.IsEnabledForApp)
        {
            var result = SteamCloud.GetString(key, defaultValue);
            Debug.Log($"[SteamCloud] getString, key: {key}, value: {result}");
            return result;
        }
        

        return PlayerPrefs.GetString (key, defaultValue);
	}

	//
	// ──────────────────────────────────────────────────────────────────────────────────────────── II ────
	//   :::::: S E T T E R S : :  :   :    :     :        :          :
	// ──────────────────────────────────────────────────────────────────────────────────────────────
	//

	public static void SetInt (string key, int setValue) { // Sets an int
		key = BundleSaveNamePrefix() + key;

        // Both stores are written, so PlayerPrefs holds a copy even when Steam reads are in use.
        PlayerPrefs.SetInt (key, setValue);
        SteamCloud.SetInt(key, setValue);


        Debug.Log($"[SteamCloud] setInt, key: {key} value: {setValue}");
	}

	public static void SetFloat (string key, float setValue) { // Sets a float
		key = BundleSaveNamePrefix () + key;

        PlayerPrefs.SetFloat(key, setValue);
        SteamCloud.SetFloat(key, setValue);


        Debug.Log ($"[SteamCloud] setFloat, key: {key} value: {setValue}");
    }

	public static void SetString (string key, string setValue) {// Sets a string
		key = BundleSaveNamePrefix () + key;
        PlayerPrefs.SetString (key, setValue);
        SteamCloud.SetString(key, setValue);

        Debug.Log($"[SteamCloud] setString, key: {key} value: {setValue}");
    }

	/// <summary>
	/// Steam is saved first and then PlayerPrefs.
	/// </summary>
	public static void Save () { // Saves data
        SteamCloud.Save();

        PlayerPrefs.Save ();
	}

	//
	// ──────────────────────────────────────────────────────────────────────────────────────────────── III ────
	//   :::::: D E L E T E R S : :  :   :    :     :        :          :
	// ──────────────────────────────────────────────────────────────────────────────────────────────
	//


	public static void DeleteAll () {// Delete all saved data
        // SteamCloud data is cleared only when enabled, while PlayerPrefs is always cleared.
        if (SteamCloud.IsEnabledForAccount && SteamCloud.IsEnabledForApp)
        {
            SteamCloud.DeleteData();
        }

        PlayerPrefs.DeleteAll ();
	}

	public static bool LoadData () {
		return false;
	}

    /// <summary>
    /// Like HasKey, this uses the key as passed without the bundle prefix. Removal follows the same
    /// Steam-then-PlayerPrefs order as DeleteAll.
    /// </summary>
    public static void DeleteKey(string keyToDel)
    {
        if (SteamCloud.IsEnabledForAccount && SteamCloud.IsEnabledForApp)
        {
            SteamCloud.DeleteKey(keyToDel);
        }
           
        PlayerPrefs.DeleteKey(keyToDel);
    }

}
