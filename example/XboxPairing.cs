// The Xbox One plugin's controller-pairing sample, in a scene of its own like the plugin's other
// samples (--scene XboxOnePairing): its window with the sample's text, and the "UserList" window
// that it fills each frame with the signed-in users and their controllers.
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        static void XboxPairingScene()
        {
            GameObject sample = Obj("OnControllerPairingChanged Example");
            Add<DisplayWindow>(sample);
            Add<OnControllerPairingChangedSample>(sample);
            Add<DisplayWindow>("UserList");
        }
    }
}
