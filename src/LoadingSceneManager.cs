/*
 * Drives the loading screen. Once the main typewriter effect has finished and isn't looping, it
 * loads GameManager.NextScene in the background, or the main menu if that scene can't be loaded.
 * It also starts the secondary typewriter loop. fadeDone works only once per instance. It lets
 * Update unload unused assets and arm another check. invokeChangeLevel starts true, so the first
 * load does not wait for fadeDone.
 */
using UnityEngine;

public class LoadingSceneManager : MonoBehaviour
{
    public TweenAlpha fade;
    private GameManager gameManager;
    private bool animationDone;
    /// <summary>
    /// Makes fadeDone take effect only on its first call.
    /// </summary>
    private bool dontDoAgain;
    private bool invokeChangeLevel = true;
    [SerializeField]
    private TypewriterEffectLoading scriptMain;
    [SerializeField]
    private TypewriterEffectLoading scriptSecondary;

    // Use this for initialization
    private void Start()
    {
        gameManager = GameManager.Instance;
    }

    // Update is called once per frame
    private void Update()
    {
        if (animationDone)
        {
            animationDone = false;
            Resources.UnloadUnusedAssets();
            invokeChangeLevel = true;
        }

        if (invokeChangeLevel)
        {
            // Checked every frame until the main effect is done. After that invokeChangeLevel
            // turns false, so the load runs once unless fadeDone arms it again.
            if (!scriptMain.isLoop && scriptMain.Done)
            {
                ChangeLevel();
                invokeChangeLevel = false;
            }
            if (!invokeChangeLevel)
            {
                // Starts in the same frame as the load call, so the secondary effect keeps looping
                // while the scene loads.
                scriptSecondary.startLoop = true;
            }
        }
    }

    private void ChangeLevel()
    {
        try
        {
            // Only succeeds for scenes that are in the build settings.
            if (Application.CanStreamedLevelBeLoaded(gameManager.NextScene))
            {
                OnScreenLog.Add("Loaded, changing scene to: " + gameManager.NextScene);
                Debug.Log("Loaded, changing scene to: " + gameManager.NextScene);
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(gameManager.NextScene);
            }
            else
            {
                Debug.Log(gameManager.NextScene + " could not be found");
                // Resets the menu to the main mode select and sets the race-finished flag from
                // DirectorUp._isF1 before going back to the main menu.
                gameManager.ActiveMenu = DirectorUp._mainModeSelect;
                TimeAttackManager.isRaceFinished = DirectorUp._isF1;

                if (DirectorUp._mainMenuScene != "")
                {
                    gameManager.NextScene = DirectorUp._mainMenuScene;
                }
                else
                {
                    Debug.LogError("Check 'mainMenuScene' name on DirectorUp");

                }

                Debug.Log("No scene found, chaning scene to: " + gameManager.NextScene);
                OnScreenLog.Add("No scene found, chaning scene to: " + gameManager.NextScene);
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(gameManager.NextScene);
            }
        }
        catch (System.Exception e)
        {
            // Any exception is only written to the on-screen log. The loading screen then stays
            // where it is.
            OnScreenLog.Add("ChangeLevel, manager: " + e);
        }
    }

    public void fadeDone()
    {
        if (!dontDoAgain)
        {
            dontDoAgain = true;
            animationDone = true;
        }
    }
}
