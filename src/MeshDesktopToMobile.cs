/*
 * Empty component requiring a MeshFilter and MeshRenderer, marked to run in edit mode.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
[ExecuteInEditMode]
public class MeshDesktopToMobile : MonoBehaviour {

}
