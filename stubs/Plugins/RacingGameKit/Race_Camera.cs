// Stand-in for Racing Game Kit's Race_Camera: the chase camera's target; nothing is rendered, so
// it only holds the target and its enabled state.
using UnityEngine;

namespace RacingGameKit
{
    public class Race_Camera : MonoBehaviour
    {
        public Transform target;
    }
}
