/*
 * Runs scene changes behind a fade-to-black animation. Both LoadNextLevel overloads show the
 * loading text, then start a coroutine that fires the animator's "Start" trigger, waits
 * transitionTime seconds and begins an async scene load. LoadNextLevelFromActivity skips the fade
 * and loads at once. SetBlackTransition sets the "Black" animator bool at once when going black,
 * but clears it only after a one-second delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    // UI Fade to Black
    public Animator transition;
    public GameObject loadingText;

    public float transitionTime = 1f;

    void Awake()
    {
        if (loadingText != null) loadingText.SetActive(false);
    }

    void ShowLoadingText()
    {
        if (loadingText != null) loadingText.SetActive(true);
    }

    public void SetBlackTransition(bool black)
    {

        if (!black)
        {
            // Clearing is deferred one second through Invoke, so a true call made within that
            // second is then overridden when NoMoreBlack sets "Black" back to false.
            Invoke(nameof(NoMoreBlack), 1f);
        }
        else
        {
            transition.SetBool("Black", black);
        }
    }

    void NoMoreBlack()
    {
        transition.SetBool("Black", false);
    }

    public void LoadNextLevel(int levelIndex)
    {
        ShowLoadingText();

        StartCoroutine(LoadLevel(levelIndex));

    } 

    public void LoadNextLevel(string levelName)
    {

        ShowLoadingText();

        StartCoroutine(LoadLevel(levelName));

    }

    public void LoadNextLevelFromActivity(string levelName)
    {

        ShowLoadingText();

        SceneManager.LoadSceneAsync(levelName);

    }

    IEnumerator LoadLevel(int levelIndex)
    {

        // Fade to black start animation ----------------------------
        transition.SetTrigger("Start");

        yield return new WaitForSeconds(transitionTime);

        // Loading screen async -------------------------------------
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelIndex);

        while (!operation.isDone)
        {
            Debug.Log(operation.progress);
            yield return null;
        }

    }

    IEnumerator LoadLevel(string levelName)
    {

        // Fade to black start animation ----------------------------
        transition.SetTrigger("Start");

        yield return new WaitForSeconds(transitionTime);

        SceneManager.LoadSceneAsync(levelName);

    }
}
