// Stand-in for DOTween (DG.Tweening): src only names its types (fields of Tween, Sequence and
// Tweener, and RotateMode.WorldAxisAdd in the arcade physics settings); it starts no tween.
namespace DG.Tweening
{
    public abstract class Tween
    {
    }

    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
    }

    /// <summary>
    /// WorldAxisAdd is the only member here, so it is 0. In DOTween it follows Fast and
    /// FastBeyond360.
    /// </summary>
    public enum RotateMode
    {
        WorldAxisAdd,
    }
}
