/*
 * Shows one of several controller images chosen by index: defaultController picks the image at
 * Start, and changing it later to 5 or 6 swaps between those two images. All images are hidden in
 * Awake so only the chosen one appears.
 */
using UnityEngine;

public class ControlsImages : MonoBehaviour
{
    [Header("Orden: NSW, PS5, PS4, XBSeries, XBOne, WinGamepad, WinKeyboard ")]
    public GameObject[] controllerImages;

    public int defaultController = -1;
    public int lastDefaultController = -1;
    private bool isKeyboard;

    void Awake()
    {
        foreach(var image in controllerImages) {
            image.SetActive(false);
        }
        
    }
    void Start()
    {
        // defaultController must be -1 or a valid index; -1 falls back to image 5.
        if (defaultController != -1) {
            controllerImages[defaultController].SetActive(true);
            return;
        }
        controllerImages[5].SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {
        if(lastDefaultController != defaultController) {
            
            if (defaultController == 5) {
                // isKeyboard is set to the opposite of the target first so the Show method's guard
                // passes and the swap runs.
                isKeyboard = true;
                ShowWindowsGamepad();
            } else if (defaultController == 6) {
                isKeyboard = false;
                ShowWindowsKeyboard();
            }
            lastDefaultController = defaultController;
        }
    }

    public void ShowWindowsGamepad() {
        if (isKeyboard) {
            isKeyboard = false;
            controllerImages[5].SetActive(true);
            controllerImages[6].SetActive(false);
        }
        
    }

    public void ShowWindowsKeyboard() {
        if (!isKeyboard) {
            isKeyboard = true;
            controllerImages[5].SetActive(false);
            controllerImages[6].SetActive(true);
        }
    }
    
}
