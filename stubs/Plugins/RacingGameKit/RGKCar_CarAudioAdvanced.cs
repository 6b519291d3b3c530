// Stand-in for Racing Game Kit's RGKCar_CarAudioAdvanced, a car's engine and effect sounds, with
// the project's ApplyJump(); no sound is made.
using UnityEngine;

namespace RacingGameKit.RGKCar
{
    public class RGKCar_CarAudioAdvanced : MonoBehaviour
    {
        // The jump sound: nothing to play.
        public void ApplyJump()
        {
        }
    }
}
