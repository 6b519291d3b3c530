/*
 * Turns the assigned Image on once, at the lifecycle stage chosen in enableAt; it never turns it
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableImage : MonoBehaviour
{
    public enum ENABLE_CONDITION
    {
        AWAKE, START, UPDATE
    }

    [SerializeField]
    public Image image;
    [SerializeField]
    public ENABLE_CONDITION enableAt;

    bool firstUpdate = true;

    private void Awake()
    {
        if (enableAt == ENABLE_CONDITION.AWAKE && image != null)
        {
            image.enabled = true;
        }
    }

    void Start()
    {
        if (enableAt == ENABLE_CONDITION.START && image != null)
        {
            image.enabled = true;
        }
    }

    void Update()
    {
        if (firstUpdate && enableAt == ENABLE_CONDITION.UPDATE && image != null)
        {
            image.enabled = true;
        }

        // Cleared after the first frame whatever the mode, so UPDATE enables the image only on
        // that first frame.
        firstUpdate = false;
    }
}
