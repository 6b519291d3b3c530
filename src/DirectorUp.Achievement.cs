public partial class DirectorUp
{
    // The achievement AchievementManager.UnlockAchievement unlocks: the same numbers as AchievementID.
    public enum Achievement
    {
    }
}
