using UnityEngine;

public class MinimapLayer : MonoBehaviour
{
    public string mapLayer = "Map";

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        gameObject.layer = LayerMask.NameToLayer(mapLayer);
    }
}
