// Stand-in for NGUI's UIKeyNavigation: moves UICamera.selectedObject to the nearest navigable
// object in the direction of the arrow key that UICamera sends (OnKey); when the navigable objects
// all stand at one place (not laid out), to the next or previous navigable sibling. An object
// that startsSelected is selected when it is enabled; the project added CheckStartsSelected to
// do that on demand.
using System.Collections.Generic;
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour
{
    private static List<UIKeyNavigation> list = new List<UIKeyNavigation>();

    public bool startsSelected;

    private bool mStarted;

    private void OnEnable()
    {
        list.Add(this);
        if (mStarted)
        {
            CheckStartsSelected();
        }
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    private void Start()
    {
        mStarted = true;
        CheckStartsSelected();
    }

    public void CheckStartsSelected()
    {
        if (startsSelected && IsNavigable())
        {
            UICamera.selectedObject = gameObject;
        }
    }

    private void OnKey(KeyCode key)
    {
        Vector3 dir;
        switch (key)
        {
            case KeyCode.UpArrow:
                dir = Vector3.up;
                break;
            case KeyCode.DownArrow:
                dir = Vector3.down;
                break;
            case KeyCode.LeftArrow:
                dir = Vector3.left;
                break;
            case KeyCode.RightArrow:
                dir = Vector3.right;
                break;
            default:
                return;
        }
        bool laidOut;
        UIKeyNavigation target = FindInDirection(dir, out laidOut);
        if (!laidOut)
        {
            target = FindSibling(key == KeyCode.DownArrow || key == KeyCode.RightArrow ? 1 : -1);
        }
        if (target != null)
        {
            UICamera.selectedObject = target.gameObject;
        }
    }

    private bool IsNavigable()
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return false;
        }
        Collider col = GetComponent<Collider>();
        return col == null || col.enabled;
    }

    // The nearest navigable object within 45 degrees of dir; laidOut tells whether any navigable
    // object stands elsewhere than this one.
    private UIKeyNavigation FindInDirection(Vector3 dir, out bool laidOut)
    {
        UIKeyNavigation best = null;
        float bestDistance = float.MaxValue;
        laidOut = false;
        foreach (UIKeyNavigation other in list)
        {
            if (other == null || other == this || !other.IsNavigable())
            {
                continue;
            }
            Vector3 delta = other.transform.position - transform.position;
            if (delta.sqrMagnitude > 0.0001f)
            {
                laidOut = true;
            }
            float along = Vector3.Dot(delta, dir);
            float across = (delta - dir * along).magnitude;
            if (along <= 0.001f || across > along)
            {
                continue;
            }
            if (delta.sqrMagnitude < bestDistance)
            {
                bestDistance = delta.sqrMagnitude;
                best = other;
            }
        }
        return best;
    }

    // The next (step 1) or previous (step -1) navigable sibling, wrapping around.
    private UIKeyNavigation FindSibling(int step)
    {
        Transform parent = transform.parent;
        if (parent == null)
        {
            return null;
        }
        int count = parent.childCount;
        int index = transform.GetSiblingIndex();
        for (int i = 1; i < count; i++)
        {
            UIKeyNavigation other = parent.GetChild(((index + step * i) % count + count) % count).GetComponent<UIKeyNavigation>();
            if (other != null && other.IsNavigable())
            {
                return other;
            }
        }
        return null;
    }
}
