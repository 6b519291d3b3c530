// Stand-in for DisplayWindow, the Xbox One plugin samples' text window: holds the text it is given
// and shows it.
using UnityEngine;

public class DisplayWindow : MonoBehaviour
{
    public string text { get; private set; } = "";

    public void SetFromText(string text)
    {
        this.text = text;
    }
}
