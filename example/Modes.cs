// The game modes on each game's mode select: the button, and the first screen of the mode.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static IEnumerable<(string, string, GameObject)> ModeButtons(MenuContext ctx)
        {
            GameType t = ctx.Game.Type;
            if (t == GameType.RALLY)
                yield return ("btn1 WorldRallyCup", "WORLD RALLY CUP", TimeAttack(ctx));
            if (t == GameType.NASCAR)
                yield return ("btn1 Arcade", "ARCADE", TimeAttack(ctx));
            yield return ("btn2 Championship", "CHAMPIONSHIP", t == GameType.F1 ? F1Season(ctx) : Championship(ctx));
            yield return ("btn3 TimeTrial", "TIME TRIAL", TimeTrial(ctx));
            yield return ("btn4 Multiplayer", "MULTIPLAYER", Multiplayer(ctx));
            yield return ("btn5 Training", "TRAINING", Training(ctx));
            yield return ("btn6 Options", "OPTIONS", Options(ctx));
        }

        // A screen that a mode fills in; Cancel goes back to the mode select.
        static GameObject Placeholder(MenuContext ctx, string name)
        {
            return ctx.Screen(name, name.ToUpperInvariant(), ctx.ModeSelect).gameObject;
        }
    }
}
