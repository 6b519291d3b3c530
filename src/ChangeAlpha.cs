/*
 * Sets the alpha of the Image on the same object and keeps its colour; the Image is looked up in
 * Start, so earlier calls only log.
 */
using UnityEngine;

using UnityEngine.UI;

public class ChangeAlpha : MonoBehaviour
{
    private Image imagen;
    private void Start()
    {
        imagen = GetComponent<Image>();
    }

    public void SetAlpha(byte alpha)
    {
        if (imagen != null)
        {
            Color32 colorTemp2 = (Color32)imagen.color;
            colorTemp2.a = alpha;
            imagen.color = colorTemp2;
        }
        else Debug.Log("imagen is null");
    }
}
