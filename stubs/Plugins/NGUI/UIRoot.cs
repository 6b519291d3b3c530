// Stand-in for NGUI's UIRoot: the top object of an NGUI interface (found by type only).
using UnityEngine;

/// <summary>
/// This is empty here. NGUI's UIRoot also scales the interface to the screen.
/// </summary>
public class UIRoot : MonoBehaviour
{
}
