// The cup difficulty. The numbers are fixed by the callers: Easy..Speedy are the cups 0..4
// (cup icons, win menus, GameMaster.UnlockCup/CheckCup), Random is the AI level 6 of
// TrackConfiguration, and Easy..Other3 are the time-trial slots timeTrial1..10.
// ToString() is a save key ("Normal", "Hard", ...), so no other name shares a value here.
public enum Difficulty
{
    Easy,
    Normal,
    Hard,
    VeryHard,
    Speedy,
    Random,
    None,
    Other1,
    Other2,
    Other3
}

// The names the rally and F1 time-trial leaderboards give to a cup's Difficulty value
// (LeaderboardLogic): the rally regions are the cups 0..4, the Grands Prix the slots 0..9.
public static class Cup
{
    public static class Difficulty
    {
        public const global::Difficulty NorthAmerica = global::Difficulty.Easy;
        public const global::Difficulty Europe = global::Difficulty.Normal;
        public const global::Difficulty Asia = global::Difficulty.Hard;
        public const global::Difficulty Africa = global::Difficulty.VeryHard;
        public const global::Difficulty SouthAmerica = global::Difficulty.Speedy;

        public const global::Difficulty USA = global::Difficulty.Easy;
        public const global::Difficulty CANADA = global::Difficulty.Normal;
        public const global::Difficulty ITALY = global::Difficulty.Hard;
        public const global::Difficulty FRANCE = global::Difficulty.VeryHard;
        public const global::Difficulty UK = global::Difficulty.Speedy;
        public const global::Difficulty Germany = global::Difficulty.Random;
        public const global::Difficulty Spain = global::Difficulty.None;
        public const global::Difficulty BRASIL = global::Difficulty.Other1;
        public const global::Difficulty CHINA = global::Difficulty.Other2;
        public const global::Difficulty JAPAN = global::Difficulty.Other3;
    }
}
