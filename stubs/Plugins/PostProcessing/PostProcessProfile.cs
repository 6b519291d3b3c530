// Stand-in for Post Processing v2's PostProcessProfile: a profile asset, here without settings.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessProfile : ScriptableObject
    {
    }
}
