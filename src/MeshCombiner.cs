/*
 * Empty component that makes Unity require a MeshFilter and MeshRenderer beside it.
 */
using UnityEngine;
[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class MeshCombiner : MonoBehaviour {

}
