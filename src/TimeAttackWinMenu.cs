/*
 * On Start, activates each win menu whose name equals the current cup's nameWinUnlockMenu; with no
 * cup or an empty name, none is activated.
 */
using UnityEngine;

public class TimeAttackWinMenu : MonoBehaviour
{
    public GameObject[] winMenus;

    // Start is called before the first frame update
    void Start()
    {
        foreach (var menu in  winMenus)
        {
            if(DirectorUp._cup != null && !DirectorUp._cup.nameWinUnlockMenu.Equals("") && DirectorUp._cup.nameWinUnlockMenu.Equals(menu.name))
            {
                menu.SetActive(true);
            }
        }
        
    }

}
