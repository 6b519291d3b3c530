// Stand-in for the project's copy of NGUI's Localization (NGUI 2's singleton component, changed
// by the project). It reads the texts of a language from the resource of that language's name
// (Resources/English.txt, ...: "KEY = text" lines), returns the current language's text for a key
// (the key itself when it has none), keeps the chosen language in PlayerPrefs "Language", and tells
// every object OnLocalize(Localization) when the language changes.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    public string startingLanguage = "English";

    private static Localization mInstance;

    private Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    private string mLanguage;

    // The scene's Localization, or a new one kept across scenes.
    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<Localization>();
                if (mInstance == null)
                {
                    GameObject go = new GameObject("Localization");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<Localization>();
                }
            }
            return mInstance;
        }
    }

    public string currentLanguage
    {
        get
        {
            if (mLanguage == null)
            {
                Load(PlayerPrefs.GetString("Language", startingLanguage));
            }
            return mLanguage;
        }
        set
        {
            if (mLanguage == value)
            {
                return;
            }
            Load(value);
            PlayerPrefs.SetString("Language", value);
            foreach (Transform t in FindObjectsOfType<Transform>())
            {
                if (t.parent == null)
                {
                    t.gameObject.BroadcastMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    private void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (mInstance != this)
        {
            Destroy(gameObject);
        }
    }

    // Takes up the language chosen before (or the starting one).
    public void InitLanguage()
    {
        currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
    }

    // The same, for the language setting of the options menu.
    public void InitLanguageSettings()
    {
        InitLanguage();
    }

    public void SetCurrentLanguage(string language)
    {
        currentLanguage = language;
    }

    public string Get(string key)
    {
        string text;
        if (currentLanguage != null && key != null && mDictionary.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    public static string Localize(string key)
    {
        return instance.Get(key);
    }

    private void Load(string language)
    {
        mLanguage = language;
        mDictionary.Clear();
        TextAsset asset = Resources.Load<TextAsset>(language);
        if (asset == null)
        {
            Debug.LogWarning("Localization: no texts for the language " + language);
            return;
        }
        foreach (string line in asset.text.Split('\n'))
        {
            int eq = line.IndexOf('=');
            if (eq > 0)
            {
                mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }
    }
}
