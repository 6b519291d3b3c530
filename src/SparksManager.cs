/*
 * Keeps a pool of spark effects as child objects and reuses them. ActiveSpark recounts the active
 * children, takes the first inactive one, moves it to the given pose, plays its particles and
 * schedules its ParticleKiller to end it after timeAlive. Update refreshes used every frame so it
 * can be inspected.
 */
using UnityEngine;

public class SparksManager : MonoBehaviour
{
    public int count;

    public int used;

    private GameObject targetSpark;

    private void Start()
    {
        targetSpark = null;
        // Pool capacity is fixed from the children present at start; children added later are
        // still scanned, but count caps how many can be active.
        count = base.transform.childCount;
    }

    private void Update()
    {
        used = 0;
        for (int i = 0; i < base.transform.childCount; i++)
        {
            if (base.transform.GetChild(i).gameObject.activeSelf)
            {
                used++;
            }
        }
    }

    public void ActiveSpark(Vector3 movePosition, Quaternion moveRotation)
    {
        used = 0;
        for (int i = 0; i < base.transform.childCount; i++)
        {
            if (base.transform.GetChild(i).gameObject.activeSelf)
            {
                used++;
            }
        }
        // With count 5 and all 5 children active, the call returns and no spark is shown.
        if (used >= count)
        {
            return;
        }
        if (base.transform.childCount > used)
        {
            for (int j = 0; j < base.transform.childCount; j++)
            {
                if (!base.transform.GetChild(j).gameObject.activeSelf)
                {
                    targetSpark = base.transform.GetChild(j).gameObject;
                    break;
                }
            }
        }
        if (targetSpark == null)
        {
            return;
        }
        targetSpark.SetActive(true);
        targetSpark.transform.position = movePosition;
        targetSpark.transform.rotation = moveRotation;
        targetSpark.GetComponent<ParticleSystem>().Play();
        targetSpark.GetComponent<ParticleKiller>().Invoke("KillMe", targetSpark.GetComponent<ParticleKiller>().timeAlive);
        // The light search includes inactive children, so a light switched off by an earlier
        // KillPointLight is found and turned back on.
        if (targetSpark.GetComponentInChildren<Light>(true) != null)
        {
            targetSpark.GetComponentInChildren<Light>(true).gameObject.SetActive(true);
            targetSpark.GetComponent<ParticleKiller>().Invoke("KillPointLight", targetSpark.GetComponent<ParticleKiller>().timeAlivePointLight);
        }
    }
}
