/*
 * Every frame rewrites labelText's UILabel with GameMaster's XboxName and shows notSaveText, which
 * Start hides; pressing Y asks the root MenuManager to switch to mainScreen.
 */
using UnityEngine;

public class XboxChangeUser : MonoBehaviour
{
    public GameObject labelText;
    public GameObject notSaveText;
    public GameObject mainScreen;
    GameMaster gameMaster;

    void Start()
    {
        notSaveText.SetActive(false);
        gameMaster = GameMaster.Instance;
    }

    void OnEnable()
    {
    }

    void Update()
    {
        UpdateLabel();
        if (Input.GetKeyDown(KeyCode.Y))
        {
            transform.root.GetComponent<MenuManager>().ChangeMenu(mainScreen, true);
        }
    }

    public void UpdateLabel()
    {
        labelText.GetComponent<UILabel>().text = "Who are you? [" + gameMaster.XboxName + "]";
        notSaveText.SetActive(true);
    }
}
