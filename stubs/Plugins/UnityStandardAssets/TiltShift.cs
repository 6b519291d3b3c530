// Stand-in for Unity Standard Assets' TiltShift image effect: a camera component that src only
// enables and disables.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class TiltShift : MonoBehaviour
    {
    }
}
