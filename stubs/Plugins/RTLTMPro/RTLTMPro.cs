// Stand-in for RTLTMPro (right-to-left TextMesh Pro): src only imports its namespace
// (src/GameplayManager.cs).
namespace RTLTMPro
{
}
