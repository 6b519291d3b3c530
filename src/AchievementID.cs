// An achievement of the game: the index of its entry in AchievementManager.database.
// The code names no achievement; the cups and DirectorUp hold the ids.
public enum AchievementID
{
}
