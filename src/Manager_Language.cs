#region IMPORTS
using System.Collections.Generic;
using UnityEngine;
#endregion

public class Manager_Language : MonoBehaviour
{
    #region ENUMS
    #endregion

    #region VARIABLES
    [HideInInspector]
    public string enumName_Languages = "LanguageCodes";
    [HideInInspector]
    public string[] arr_Languages;

    [HideInInspector]
    public string enumName_Keys = "TextKeys";

    [Header("Language")]
    [Space(20)]
    [Header("CSV")]
    [Tooltip("The file needs to be at Resources/ directory and is not necessary to specify its extension")]
    public string fileName;
    [SerializeField]
    private Dictionary<string, Dictionary<string, object>> _data;
    private string systemLangCode;
    public Dictionary<string, Dictionary<string, object>> data
    {
        get
        {
            if (_data == null)
            {
                _data = CSVReader.Read(fileName);

                if (_data != null)
                {
                    Debug.Log("Data from CSV imported.");
                }
            }
            return _data;
        }
        set
        {
            _data = value;
        }
    }
    #endregion

    #region METHODS

    #region MONO BEHAVIOR
    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        Debug.Log("Awaking ManagerLanguage...");

        systemLangCode = CountryConverter.ToCountryCode(Application.systemLanguage);

    }

    // Use this for one time initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    #endregion
    /// <summary>
    /// Get text from a key, by choosing the languageCode
    /// </summary>
    /// <param name="key">This is the key in csv file</param>
    /// <param name="languageCode">This is the language code as E.G es(spanish)</param>
    public string GetTextByKeyAndLanguageCode(string key, string languageCode)
    {
        string theString = "";
        //if csv load did not work
        if (data == null)
        {
            Debug.Log("ManagerLanguage Warning csvData is empty or not found it!");
            return theString;
        }

        if (!key.Equals(""))
        {

            Dictionary<string, object> languagesDic = null;

            data.TryGetValue(key, out languagesDic);

            if (languagesDic != null)
            {
                if (languagesDic.Count != 0)
                {
                    object val = new object();
                    languagesDic.TryGetValue(languageCode.ToString(), out val);
                    if (val != null)
                    {
                        theString = val.ToString();
                    }
                }
            }
        }

        return theString;
    }
    /// <summary>
    /// Get a text from a key
    /// </summary>
    /// <param name="key">This is the key in csv file</param>
    public string GetTextByKey(string key)
    {
        string theString = "";
        //if csv load did not work
        if (data == null)
        {
            Debug.Log("ManagerLanguage Warning csvData is empty or not found it!");
            return theString;
        }

        theString = GetTextByKeyAndLanguageCode(key, systemLangCode);

        return theString;
    }


    public void LoadData()
    {
        if (data == null)
        {
            data = CSVReader.Read(fileName);
        }
    }
    #endregion
}
