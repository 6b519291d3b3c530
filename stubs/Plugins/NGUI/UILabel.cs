// Stand-in for NGUI's UILabel: a widget that shows a text. Its text is what the host prints as
// the screen.
using UnityEngine;

public class UILabel : UIWidget
{
    public int fontSize = 16;
    public NGUIText.Alignment alignment;
    public Color gradientBottom = Color.white;

    [SerializeField]
    private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    // NGUI wraps and trims the text to the label's size; here nothing is cut.
    public string processedText
    {
        get { return mText; }
    }
}
