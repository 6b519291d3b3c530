/*
 * Empty ScriptableObject type that the Create Asset menu offers under Xbox/Settings File.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Xbox Settings File", menuName = "Xbox/Settings File")]
public class XboxSettingsFile : ScriptableObject
{
}
