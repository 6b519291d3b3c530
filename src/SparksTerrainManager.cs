/*
 * Keeps pools of spark effects as children of five terrain-named child transforms and activates a
 * free one at a given position and rotation. Start finds the group transforms and records each
 * group's size, and Update recounts active sparks every frame into the public counters. The
 * ActiveSpark overloads chain: no terrain means the default terrain, an empty group falls back to
 * the default, and the transform overload turns on the first inactive child. Start must run before
 * any ActiveSpark call, since the transforms and counts are set there.
 */
using UnityEngine;

public class SparksTerrainManager : MonoBehaviour
{
    public enum TERRAIN_TYPE { Road, Grass, Snow, Sand, Glass };
    /// <summary>
    /// Fallback group for calls without a terrain and for requests whose group has no children.
    /// </summary>
    public TERRAIN_TYPE defaultTerrain = TERRAIN_TYPE.Road;

    [Space(5)]
    public int count;
    public int used;
    [Space(5)]
    public int roadCount;
    public int roadUsed;
    [Space(5)]
    public int grassCount;
    public int grassUsed;
    [Space(5)]
    public int snowCount;
    public int snowUsed;
    [Space(5)]
    public int sandCount;
    public int sandUsed;
    [Space(5)]
    public int glassCount;
    public int glassUsed;
    [Space(5)]
    public bool useOnlyOnMaterialDetection = true;

    GameObject targetSpark;
    Transform roadTransform;
    Transform grassTransform;
    Transform snowTransform;
    Transform sandTransform;
    Transform glassTransform;

    // Start is called before the first frame update
    void Start()
    {
        targetSpark = null;
        // Names must match exactly, and all five groups must exist, because every transform's
        // childCount is read right after this loop.
        foreach (Transform child in transform)
        {
            switch (child.name)
            {
                case "Road":
                    roadTransform = child;
                    break;
                case "Grass":
                    grassTransform = child;
                    break;
                case "Snow":
                    snowTransform = child;
                    break;
                case "Sand":
                    sandTransform = child;
                    break;
                case "Glass":
                    glassTransform = child;
                    break;
            }
        }
        // Counts are taken once, so sparks added to a group later are not reflected in its count.
        roadCount = roadTransform.childCount;
        grassCount = grassTransform.childCount;
        snowCount = snowTransform.childCount;
        sandCount = sandTransform.childCount;
        glassCount = glassTransform.childCount;
        count = roadCount + grassCount + snowCount + sandCount + glassCount;
    }

    // Update is called once per frame
    void Update()
    {
        roadUsed = UsedSparks(roadTransform);
        grassUsed = UsedSparks(grassTransform);
        snowUsed = UsedSparks(snowTransform);
        sandUsed = UsedSparks(sandTransform);
        glassUsed = UsedSparks(glassTransform);
        used = roadUsed + grassUsed + snowUsed + sandUsed + glassUsed;
    }

    public void ActiveSpark(Vector3 movePosition, Quaternion moveRotation)
    {
        ActiveSpark(defaultTerrain, movePosition, moveRotation);
    }

    public void ActiveSpark(TERRAIN_TYPE terrain, Vector3 movePosition, Quaternion moveRotation)
    {

        // Each fallback is tested once, in this order: Glass requested with glassCount 0 and
        // default Road becomes Road, and if roadCount is also 0 nothing spawns, since the used <
        // count check fails.
        if (terrain == TERRAIN_TYPE.Road && roadCount == 0)
        {
            terrain = defaultTerrain;
        }
        if (terrain == TERRAIN_TYPE.Grass && grassCount == 0)
        {
            terrain = defaultTerrain;
        }
        if (terrain == TERRAIN_TYPE.Sand && sandCount == 0)
        {
            terrain = defaultTerrain;
        }
        if (terrain == TERRAIN_TYPE.Snow && snowCount == 0)
        {
            terrain = defaultTerrain;
        }
        if (terrain == TERRAIN_TYPE.Glass && glassCount == 0)
        {
            terrain = defaultTerrain;
        }

        switch (terrain)
        {
            case TERRAIN_TYPE.Road:
                // Used is recounted here rather than read from roadUsed, so sparks activated
                // earlier in the same frame are included.
                ActiveSpark(roadTransform, roadCount, UsedSparks(roadTransform), movePosition, moveRotation);
                break;
            case TERRAIN_TYPE.Grass:
                ActiveSpark(grassTransform, grassCount, UsedSparks(grassTransform), movePosition, moveRotation);
                break;
            case TERRAIN_TYPE.Sand:
                ActiveSpark(sandTransform, sandCount, UsedSparks(sandTransform), movePosition, moveRotation);
                break;
            case TERRAIN_TYPE.Snow:
                ActiveSpark(snowTransform, snowCount, UsedSparks(snowTransform), movePosition, moveRotation);
                break;
            case TERRAIN_TYPE.Glass:
                ActiveSpark(glassTransform, glassCount, UsedSparks(glassTransform), movePosition, moveRotation);
                break;
            default:
                break;
        }
    }

    public void ActiveSpark(Transform t, int count, int used, Vector3 movePosition, Quaternion moveRotation)
    {

        // A full group does nothing; the loop below can still find no inactive child if the
        // hierarchy changed after Start, hence the null return.
        if (used < count)
        {
            targetSpark = null;
            for (int i = 0; i < t.childCount; i++)
            {
                if (!t.GetChild(i).gameObject.activeSelf)
                {
                    targetSpark = t.GetChild(i).gameObject;
                    break;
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
            // Invoke calls KillMe by name on the ParticleKiller after timeAlive seconds.
            targetSpark.GetComponent<ParticleKiller>().Invoke("KillMe", targetSpark.GetComponent<ParticleKiller>().timeAlive);
            
            // Passing true lets the search find a light whose object is currently inactive, so it
            // can be turned back on with its own timer.
            if (targetSpark.GetComponentInChildren<Light>(true)!=null)
            {
                targetSpark.GetComponentInChildren<Light>(true).gameObject.SetActive(true);
                targetSpark.GetComponent<ParticleKiller>().Invoke("KillPointLight", targetSpark.GetComponent<ParticleKiller>().timeAlivePointLight);
            }
            
        }

    }

    /// <summary>
    /// Counts direct children whose own active flag is set, ignoring the parent's state.
    /// </summary>
    int UsedSparks(Transform t)
    {
        int tmpUsed = 0;
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                tmpUsed++;
            }
        }

        return tmpUsed;

    }

}
