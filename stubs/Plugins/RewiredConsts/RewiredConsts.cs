// Stand-in for Rewired's generated constants (RewiredConsts): src only imports the namespace
// (src/WindowsKeyboard.cs).
namespace RewiredConsts
{
}
