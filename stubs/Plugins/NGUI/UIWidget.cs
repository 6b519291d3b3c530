// Stand-in for NGUI's UIWidget: a drawn element of the UI; it holds its colour (alpha is the
// colour's alpha), depth, size and texture.
using UnityEngine;

public class UIWidget : UIRect
{
    public int depth;

    [SerializeField]
    private Color mColor = Color.white;
    [SerializeField]
    private Texture mTexture;
    [SerializeField]
    private int mWidth = 100;
    [SerializeField]
    private int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        // This stub only stores the colour, unlike NGUI, whose setter invalidates the widget so
        // that it is redrawn.
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public virtual Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
    }
}
