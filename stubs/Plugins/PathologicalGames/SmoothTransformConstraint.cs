// Stand-in for PathologicalGames' SmoothTransformConstraint: a TransformConstraint that follows its
// target at given speeds; it holds the values (with the project's multiplierEffect) that
// src/ChangeRotationPivot.cs copies.
namespace PathologicalGames
{
    public class SmoothTransformConstraint : TransformConstraint
    {
        public enum Interpolation
        {
            Linear,
        }

        public enum PositionInterpolation
        {
            Translate,
        }

        public Interpolation interpolation;
        public PositionInterpolation position_interpolation;
        public float positionSpeed = 0.1f;
        public float positionMaxSpeed = 0.1f;
        public float rotationSpeed = 1f;
        public float scaleSpeed = 0.1f;
        public float multiplierEffect = 1f;
    }
}
