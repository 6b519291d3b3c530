/*
 * Fills meshRenderer in Awake from this object or its children when the inspector leaves it empty.
 */
using UnityEngine;

public class CenterOfMassMarker : MonoBehaviour
{
    public SkinnedMeshRenderer meshRenderer;

    void Awake()
    {
        if (meshRenderer == null && GetComponentInChildren<SkinnedMeshRenderer>() != null) {
            meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
