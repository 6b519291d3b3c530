/*
 * Awake flags the intro as launched. Start then loads the main menu scene named in DirectorUp and
 * logs an error when that name is empty.
 */
using UnityEngine;

public class IntroRally : MonoBehaviour
{
    string sceneName;

    void Awake()
    {
        DirectorUp.intro_scene_launched = true;
    }

    // Use this for initialization
    void Start()
    {


        if (DirectorUp._mainMenuScene != "")
        {
            sceneName = DirectorUp._mainMenuScene;
        }

        else
        {
            Debug.LogError("mainMenuScene not assigned in Director");
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);

    }
}
