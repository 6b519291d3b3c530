// How an arcade crash turns the car (ArcadeSettingsObject.rotationType).
public enum ArcadeCollisionRotationType
{
    LoolAtPoint
}
