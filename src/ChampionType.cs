// How the grid of a championship race is ordered (GameManager.cType, GameMaster).
public enum ChampionType
{
    Traditional,
    LastRace,
    LastRaceI,
    AlwaysLast
}
