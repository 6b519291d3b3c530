/*
 * Replaces a UI Text's content with the Localization lookup for key. It reruns on Start, on each
 * re-enable after Start, and on OnLocalize when the language has changed. Under Japanese, the font
 * may be swapped once.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeText : MonoBehaviour
{
    public string key;

    private string mLanguage;
    private bool mStarted = false;

    private bool resizeFontOnce = true;

    private void OnLocalize(Localization loc)
    {
        if (mLanguage != loc.currentLanguage) Localize();
    }

    private void OnEnable()
    {
        if (mStarted && Localization.instance != null) Localize();
    }

    void Start()
    {
        resizeFontOnce = true;

        mStarted = true;
        if (Localization.instance != null) Localize();
    }

    public void Localize()
    {
        Localization l = Localization.instance;
        Text t = gameObject.GetComponent<Text>();

        // Only before the first pass, while mLanguage is still empty, does an empty key take the
        // Text's current content; later passes would otherwise read an already translated string.
        if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && t != null) key = t.text;
        string val = string.IsNullOrEmpty(key) ? "" : l.Get(key);

        if (t != null) t.text = val;
        mLanguage = l.currentLanguage;

        // resizeFontOnce limits this check to one pass per component, whether or not the font
        // loads; texts containing "Points", or named Position, Score or containing Notranslate,
        // keep their font.
        if (t != null && mLanguage != null && mLanguage.Equals("Japanese") && resizeFontOnce)
		{
            Font japaneseFont = Resources.Load<Font>("fonts/Japan/Yasashisa");
            if (japaneseFont != null)
            {
                if (t.font != japaneseFont && !t.text.Contains("Points") && !t.name.Equals("Position") && !t.name.Equals("Score") && !t.name.Contains("Notranslate")) t.font = japaneseFont;
            }
            else
            {
                Debug.Log("Localize Japanese error: can't found Font at \"Resources/fonts/Japan/Yasashisa\"");
            }
            resizeFontOnce = false;
        }
    }
}
