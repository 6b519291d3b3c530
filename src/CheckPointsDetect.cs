// Which checkpoints of a track a cup counts (CupManager.checkPointsDetection).
public enum CheckPointsDetect
{
    All,
    OnlyInitialAndFinal
}

// The same setting under the name TimeAttackManager uses.
public static class CheckPointsDetection
{
    public const CheckPointsDetect OnlyInitialAndFinal = CheckPointsDetect.OnlyInitialAndFinal;
}
