/*
 * Localizes a UILabel once at start, using its current text as the lookup key.
 */
using UnityEngine;

public class LocalizationGP : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        UILabel l = GetComponent<UILabel>();
        // With a space, only the first word is translated and the second is appended as it is:
        // "Lap 3" becomes Get("Lap") + " 3", and any later words are dropped.
        if (l != null && l.text.Split(' ').Length > 1)
        {
            l.text = Localization.instance.Get(l.text.Split(' ')[0]) + " " + l.text.Split(' ')[1];
        }
        else if (l != null)
        {
            l.text = Localization.instance.Get(l.text);
        }
    }
    
}
