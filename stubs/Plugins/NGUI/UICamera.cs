// Stand-in for NGUI's UICamera: the UI's event camera. It holds the selected object (sending it
// OnSelect when the selection changes) and, once a frame, sends the selected object OnKey with the
// arrow key that was pressed (arrow keys, or the "Horizontal"/"Vertical" axes of a d-pad).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    private static GameObject mSelected;
    private static int mLastFrame = -1;
    private static Vector2 mLastAxes;

    public static GameObject selectedObject
    {
        get
        {
            return mSelected != null ? mSelected : null;
        }
        set
        {
            GameObject old = selectedObject;
            if (old == value)
            {
                return;
            }
            mSelected = value;
            if (old != null)
            {
                old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            }
            if (value != null)
            {
                value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void Update()
    {
        if (mLastFrame == Time.frameCount)
        {
            return;
        }
        mLastFrame = Time.frameCount;

        Vector2 axes = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        KeyCode key = KeyCode.None;
        if (Input.GetKeyDown(KeyCode.UpArrow) || (axes.y > 0.5f && mLastAxes.y <= 0.5f))
        {
            key = KeyCode.UpArrow;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) || (axes.y < -0.5f && mLastAxes.y >= -0.5f))
        {
            key = KeyCode.DownArrow;
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) || (axes.x < -0.5f && mLastAxes.x >= -0.5f))
        {
            key = KeyCode.LeftArrow;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) || (axes.x > 0.5f && mLastAxes.x <= 0.5f))
        {
            key = KeyCode.RightArrow;
        }
        mLastAxes = axes;

        GameObject selected = selectedObject;
        if (key != KeyCode.None && selected != null)
        {
            selected.SendMessage("OnKey", key, SendMessageOptions.DontRequireReceiver);
        }
    }
}
