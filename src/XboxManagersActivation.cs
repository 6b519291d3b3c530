/*
 * Holds three manager GameObject references; its Awake is empty, so startup changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class XboxManagersActivation : MonoBehaviour
{
    public GameObject XboxManagers;
    public GameObject WindowsManagers;
    public GameObject CommonManagers;

    private void Awake()
    {
    }
}
