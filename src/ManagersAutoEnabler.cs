/*
 * On Awake, activates the bundled manager objects only when the scene has no active objects of the
 * same names. It moves existing Manager_User and Manager_Ranking objects under Managers, so each
 * scene works standalone without duplicates.
 */
using UnityEngine;

public class ManagersAutoEnabler : MonoBehaviour
{
    public GameObject managers;
    public GameObject managerUser;
    public GameObject managerRanking;
    public GameObject localization;

    private void Awake()
    {
        // GameObject.Find only sees active objects, so a manager activated here is found by the
        // later checks.
        if (!GameObject.Find("Managers") && managers != null)
        {
            managers.SetActive(true);
        }

        if (!GameObject.Find("Localization") && localization != null)
        {
            localization.SetActive(true);
        }

        if (!GameObject.Find("Manager_User") && managerUser != null)
        {
            managerUser.SetActive(true);
        }
        else
        {
            // Reached when an active Manager_User already exists or no prefab field is set; the
            // found object is moved under Managers.
            if (GameObject.Find("Managers") != null)
            {
                GameObject.Find("Manager_User").transform.parent = GameObject.Find("Managers").transform;
            }
        }

        if (!GameObject.Find("Manager_Ranking") && managerRanking != null)
        {
            managerRanking.SetActive(true);
        }
        else
        {
            if (GameObject.Find("Managers") != null)
            {
                GameObject.Find("Manager_Ranking").transform.parent = GameObject.Find("Managers").transform;
            }
        }
    }
}
