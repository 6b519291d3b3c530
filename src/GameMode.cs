// The mode of play picked in the menus (GameManager.GameplayMode, CupManager.gameMode).
public enum GameMode
{
    None,
    WorldRallyCup,
    Championship,
    TimeTrial,
    Multiplayer,
    Training,
    Arcade
}
