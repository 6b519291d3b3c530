/*
 * Counts down waitTempInit seconds while enabled. Once the time runs out, it shows the error
 * message and logs an error every frame. Enabling or disabling the object resets the timer and
 * hides the message.
 */
using UnityEngine;

public class LoadRankingError : MonoBehaviour
{
    public float waitTempInit;
    private float waitTemp;

    [SerializeField]
    private GameObject errorMessage;
    [SerializeField]
    private GameObject loadingSprite;

    private UILabel loadingText;

    private void OnEnable()
    {
        loadingText = GetComponent<UILabel>();
        waitTemp = waitTempInit;
        errorMessage.SetActive(false);
    }

    private void Update()
    {
        if (waitTemp > 0)
        {
            // Counts down in real seconds. A waitTempInit of 0 or less shows the error on the
            // first frame.
            waitTemp -= Time.deltaTime;
        }
        else
        {
            Debug.LogError("ERROR........................");
            errorMessage.SetActive(true);
        }
    }

    private void OnDisable()
    {
        waitTemp = waitTempInit;
        errorMessage.SetActive(false);
    }
}
