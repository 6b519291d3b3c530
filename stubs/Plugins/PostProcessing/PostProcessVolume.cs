// Stand-in for Post Processing v2's PostProcessVolume: holds whether it is global and its profile.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
        public bool isGlobal;
        public PostProcessProfile profile;
    }
}
