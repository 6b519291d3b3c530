// Stand-in for NGUI's UIButtonColor: the state of a button (normal, hovered or disabled); NGUI
// tints the button by it, here the state is held.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    /// <summary>
    /// There is no Pressed here, so Disabled is 2. In NGUI, Pressed comes before Disabled.
    /// </summary>
    public enum State
    {
        Normal,
        Hover,
        Disabled,
    }

    private State mState = State.Normal;

    public State state
    {
        get { return mState; }
        set { mState = value; }
    }
}
