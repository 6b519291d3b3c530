using UnityEngine;

public class OffTVScreen : MonoBehaviour
{
    GameManager gameManager;
    MenuManager menuManager;

    UILabel message;
    UISprite icon;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
