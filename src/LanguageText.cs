/*
 * Localizes a sibling UI Text on Awake. It finds Manager_Language under the managers singleton,
 * looks up textKey, and writes the result into the Text. Each _n marker becomes a line break, and
 * keys that are not found are logged without changing the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageText : MonoBehaviour
{
    [HideInInspector]
    public string textKey = "";
    [HideInInspector]
    public Text currentText;

    [HideInInspector]
    public Manager_Language managerLanguage;

    private void Awake()
    {
        Debug.Log("Awaing LanguageText...");
        currentText = GetComponent<Text>();

        // singleton is null when no such object exists in the scene, and then no lookup happens.
        var managersChild = Managers_SingletonMonoBehaviour.singleton;
        if(managersChild != null)
        {
            managerLanguage = managersChild.GetComponentInChildren<Manager_Language>();
        }

        // If either the Text or the manager is missing, localization is skipped without logging.
        if(currentText != null && managerLanguage != null)
        {
            var text = managerLanguage.GetTextByKey(textKey);
            // An empty result from GetTextByKey is treated as a missing key.
            if(!text.Equals(""))
            {
                // For example, "Line one_nLine two" is shown on two lines.
                if(text.Contains("_n"))
                {
                    text = text.Replace("_n", "\n");
                }

                currentText.text = text;
            }
            else
            {
                Debug.Log(name + " current assigned TextKey (" + textKey + ") is not found in ManagerLanguage collection keys. ");
            }
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
