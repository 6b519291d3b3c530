/*
 * Keeps the objects named Manager_User and Manager_Input alive across scene loads, then loads
 * sceneName in Start, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroBundle : MonoBehaviour
{
    public string sceneName;
    public bool load;

    private GameObject manager_user;
    private GameObject manager_input;

    // Start is called before the first frame update
    void Start()
    {
        manager_user = GameObject.Find("Manager_User");
        if (manager_user != null)
        {
            // DontDestroyOnLoad applies only to root objects, so these managers must sit at scene
            // root.
            DontDestroyOnLoad(manager_user.gameObject);
        }
        manager_input = GameObject.Find("Manager_Input");
        if (manager_input != null)
        {
            DontDestroyOnLoad(manager_input.gameObject);
        }
        SceneManager.LoadScene(sceneName);
    }

}
