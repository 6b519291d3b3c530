/*
 * Pressing Space spawns a copy of cube at distance units along this object's forward direction.
 * forwardVector mirrors transform.forward every frame so it can be inspected.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public GameObject cube;

    public float distance;

    public Vector3 forwardVector;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            GameObject go = Instantiate(cube, transform.position, Quaternion.identity);
            go.transform.position = transform.position + transform.forward * distance;
        }

        forwardVector = transform.forward;
    }
}
