// Stand-in for NGUI's UIProgressBar: a bar whose value runs from 0 to 1, drawn by its foreground
// widget.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public UIWidget foregroundWidget;

    [SerializeField]
    private float mValue = 1f;

    /// <summary>
    /// This only stores the clamped value. NGUI's setter also updates the foreground and runs
    /// onChange.
    /// </summary>
    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
