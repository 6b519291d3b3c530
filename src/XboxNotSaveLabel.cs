/*
 * Deactivates its own GameObject on Awake, so it starts hidden.
 */
using UnityEngine;

public class XboxNotSaveLabel : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(false);
    }
}
