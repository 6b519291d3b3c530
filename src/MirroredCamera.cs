/*
 * Renders this camera horizontally mirrored by flipping the x axis of its projection.
 */
using UnityEngine;

public class MirroredCamera : MonoBehaviour
{

    void OnPreCull()
    {
        this.GetComponent<Camera>().ResetWorldToCameraMatrix();
        this.GetComponent<Camera>().ResetProjectionMatrix();
        // Resetting first keeps the flip from compounding every frame.
        this.GetComponent<Camera>().projectionMatrix = this.GetComponent<Camera>().projectionMatrix * Matrix4x4.Scale(new Vector3(-1, 1, 1));
    }

    private void OnPreRender()
    {
        // Mirroring reverses triangle winding, so culling is inverted only while this camera
        // renders.
        GL.invertCulling = true;
    }

    void OnPostRender()
    {
        GL.invertCulling = false;
    }
}
