/*
 * Deactivates its own GameObject on Awake, so it starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitToWindows : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(false);
    }
}
