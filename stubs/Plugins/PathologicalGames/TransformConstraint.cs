// Stand-in for PathologicalGames' TransformConstraint (UnityConstraints): holds what to constrain
// (position, rotation, scale) to which target and how; src only copies these values.
using UnityEngine;

namespace PathologicalGames
{
    public class TransformConstraint : MonoBehaviour
    {
        public enum Output
        {
            WorldAll,
        }

        public enum Mode
        {
            Constrain,
        }

        public enum NoTargetMode
        {
            DoNothing,
        }

        public bool constrainPosition = true;
        public bool constrainRotation;
        public bool constrainScale;
        public Output output;
        public bool outputPosX = true;
        public bool outputPosY = true;
        public bool outputPosZ = true;
        public Transform _target;
        public Mode _mode;
        public NoTargetMode _noTargetMode;
    }
}
