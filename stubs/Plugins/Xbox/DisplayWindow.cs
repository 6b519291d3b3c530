// Stand-in for DisplayWindow, the Xbox One plugin samples' text window: holds the text it is given.
using UnityEngine;

public class DisplayWindow : MonoBehaviour
{
    string text = "";

    public void SetFromText(string text)
    {
        this.text = text;
    }
}
