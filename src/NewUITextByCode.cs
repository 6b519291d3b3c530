using UnityEngine;

public class NewUITextByCode : MonoBehaviour
{
    public UILabel label;

    public string currentText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        label.text = currentText;
    }
}
