// Stand-in for XInputDotNet (XInputDotNetPure): src only imports the namespace (src/PlayerInput.cs).
namespace XInputDotNetPure
{
}
