/*
 * Creatable asset holding a fog toggle, mode, color, density and a duration value that defaults to
 * 2.
 */
using UnityEngine;

[CreateAssetMenu( fileName = "Fog Settings File" )]
public class FogSettings : ScriptableObject
{
    public bool fog = true;
    public FogMode fogMode = FogMode.Exponential;
    public Color fogColor;
    public float fogDensity;
    public float duration = 2f;
}
