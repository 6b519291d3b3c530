/*
 * Sets this object's Text to the textString entry at the same index as the current language in
 * languages, in Start and whenever Localize is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleLocalization : MonoBehaviour
{
    public string[] languages;
    public string[] textString;

    private string currentLanguage;
    private bool resizeFontOnce = true;

    void Start()
    {
        resizeFontOnce = true;
        Localize();
    }

    public void Localize()
    {
        Text t = GetComponent<Text>();
        currentLanguage = Localization.instance.currentLanguage;
        int i = System.Array.IndexOf(languages, currentLanguage);
        // A language missing from languages leaves the text unchanged.
        if (t != null && i >= 0) t.text = textString[i];

        if (currentLanguage.Equals("Japanese") && resizeFontOnce && t != null)
        {
            Font japaneseFont = Resources.Load<Font>("fonts/Japan/Yasashisa");
            if (japaneseFont != null) t.font = japaneseFont;
            else Debug.Log("Localize Japanese error: can't found Font at \"Resources/fonts/Japan/Yasashisa\"");
            // Cleared after the first attempt, so the font is loaded at most once per component
            // even if the load failed.
            resizeFontOnce = false;
        }
    }
}
