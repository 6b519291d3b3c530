// Stand-in for NGUI's UIPanel: the container that draws its widgets; it holds their common alpha.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField]
    private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
