using UnityEngine;

public class FakeWheelAngleFix : MonoBehaviour
{
    public float value;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
