using UnityEngine;

// The leaderboards of a game on the consoles: the ranking category of each board,
// in board order (XboxLeaderboard looks a category up to get its board).
public class PS4CupData : ScriptableObject
{
    public uint[] leaderboardID;
}
