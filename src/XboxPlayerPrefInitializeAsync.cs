using UnityEngine;

[DefaultExecutionOrder(-1000)]
public class XboxPlayerPrefInitializeAsync : MonoBehaviour
{
    private void Start()
    {
    }
}
