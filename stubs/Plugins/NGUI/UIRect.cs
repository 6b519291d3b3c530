// Stand-in for NGUI's UIRect: the base of widgets and panels; it has an alpha and a parent rect.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    // The nearest widget or panel above this one.
    public UIRect parent
    {
        get
        {
            Transform t = transform.parent;
            return t != null ? t.GetComponentInParent<UIRect>() : null;
        }
    }
}
