using UnityEngine;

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
    }
}
