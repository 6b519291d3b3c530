/*
 * On start, hides every child of this object, then shows one picked at random.
 */
using UnityEngine;

public class SunLogic : MonoBehaviour
{
    private GameObject[] childs;

    private void Start()
    {
        childs = new GameObject[base.transform.childCount];
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i] = base.transform.GetChild(i).gameObject;
            childs[i].SetActive(value: false);
        }
        // The integer Random.Range excludes its upper bound, so it yields a valid child index.
        childs[Random.Range(0, childs.Length)].SetActive(value: true);
    }
}
