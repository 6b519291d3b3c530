// The game of the bundle that is running (DirectorUp.gameType, GameMaster.gameType).
public enum GameType
{
    OR,
    F1,
    RALLY,
    NASCAR,
    ARCADE,
    RACE_N_ROLL
}
