/*
 * Component with one inspector-assigned press-start label reference and no logic.
 */
using UnityEngine;

public class HidePressStartUntilXboxSaveIsReady : MonoBehaviour
{
    public GameObject PressStartLabel;
}
