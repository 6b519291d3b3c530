// Stand-in for Racing Game Kit's RaceTypeEnum: the race types that the code names.
namespace RacingGameKit
{
    public enum RaceTypeEnum
    {
        Circuit
    }
}
