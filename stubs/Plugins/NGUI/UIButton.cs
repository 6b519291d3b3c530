// Stand-in for NGUI's UIButton: a button whose state follows the selection (hovered while it is
// UICamera.selectedObject) and that, when enabled, runs its onClick list on the message OnClick.
// It is disabled when its component or its collider is.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private bool mDisabled;

    public bool isEnabled
    {
        get
        {
            if (!enabled || mDisabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            mDisabled = !value;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            state = value ? State.Normal : State.Disabled;
        }
    }

    private void OnEnable()
    {
        if (isEnabled)
        {
            state = UICamera.selectedObject == gameObject ? State.Hover : State.Normal;
        }
        else
        {
            state = State.Disabled;
        }
    }

    private void OnHover(bool isOver)
    {
        if (isEnabled)
        {
            state = isOver ? State.Hover : State.Normal;
        }
    }

    private void OnSelect(bool isSelected)
    {
        OnHover(isSelected);
    }

    private void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}
