// Stand-in for NGUI's UISprite: a widget that shows a sprite of an atlas, by name.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField]
    private string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        // This stub only stores the name, unlike NGUI, which also marks the sprite to be looked up
        // and redrawn.
        set { mSpriteName = value; }
    }
}
