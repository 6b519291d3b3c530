// Stand-in for Unity Standard Assets' Effects and CrossPlatformInput: src only imports these
// namespaces (src/GameplayManager.cs, src/CameraRig.cs).
namespace UnityStandardAssets.Effects
{
}

namespace UnityStandardAssets.CrossPlatformInput
{
}
