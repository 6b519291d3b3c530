using UnityEngine;

// Shows the button images of the device the player uses: when WindowsInputManager detects
// a gamepad or the keyboard, every ControlsImages of the scene, also on the menus not shown
// yet, shows that device's images (ControlsImages order: 5 = Windows gamepad, 6 = Windows keyboard).
// The detected device is kept across scenes: a new scene's images start with it.
public class Manager_ButtonImages : MonoBehaviour
{
    private static int currentController = -1;

    void OnEnable()
    {
        WindowsInputManager.OnDetectInputChange += OnDetectInputChange;
        UpdateButtons();
    }

    void OnDisable()
    {
        WindowsInputManager.OnDetectInputChange -= OnDetectInputChange;
    }

    private void OnDetectInputChange(int gamepad, bool isGamepad)
    {
        currentController = isGamepad ? 5 : 6;
        UpdateButtons();
    }

    public void UpdateButtons()
    {
        if (currentController == -1)
        {
            return;
        }

        foreach (ControlsImages images in Resources.FindObjectsOfTypeAll<ControlsImages>())
        {
            images.defaultController = currentController;
        }
    }
}
