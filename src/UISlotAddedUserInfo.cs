/*
 * Holds inspector references to a slot's number, user details, info button and custom text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISlotAddedUserInfo : MonoBehaviour
{
    public Text Number;
    public Text UserDetails;
    public Button ButtonMoreInfo;
    public Text CustomUserInfo;
}
