// Stand-in for NGUI's UITexture: a widget that shows a texture, maybe flipped.
public class UITexture : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
    }

    public Flip flip = Flip.Nothing;
}
