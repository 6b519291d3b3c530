using UnityEngine;

public class BackToGameSelector : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
        if (GameObject.Find("BundleOptions") == null)
        {
            this.gameObject.SetActive(false);
        }
    }
}
