// Training (J14): the "Training Menu" screen (TrainingMenu). Offroad and F1 choose a car and Start
// launches a one-player race on "Track_Training"; rally and NASCAR choose the car with a CarSelector
// and race on the training cup's track. The training cup is also DirectorUp's (rally's race takes it).
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        // The training cup of a game (a prefab, as DirectorUp's inspector holds it).
        static CupManager TrainingCup(Game g)
        {
            CupManager cup = ModeCup(g, "TrainingCup", GameMode.Training, Difficulty.Easy, new[] { "Track_Rush_00_Training" }, 1);
            cup.cupName = "TRAINING";
            cup.playerCar = g.Type == GameType.RALLY ? CarType.Rally1 : g.Type == GameType.NASCAR ? CarType.Nascar1 : CarType.Jeep;
            return cup;
        }

        static GameObject Training(MenuContext ctx)
        {
            Game g = ctx.Game;
            MenuBehaviour screen = ctx.Screen("Training Menu", "TRAINING", ctx.ModeSelect);
            TrainingMenu menu = Add<TrainingMenu>(screen.gameObject);
            menu.cup = TrainingCup(g);
            if (g.Type == GameType.RALLY || g.Type == GameType.NASCAR)
            {
                SingleCarSelect(screen, g);
                return screen.gameObject;
            }
            screen.useInputs = false;
            string[] names = g.Type == GameType.OR ? new[] { "Jeep", "Land", "Buggy", "Monster", "Speedy" } : new[] { "F1" };
            menu.cars = new UIButton[names.Length];
            for (int i = 0; i < names.Length; i++)
                menu.cars[i] = Button(names[i], screen.gameObject, names[i].ToUpperInvariant());
            menu.cars[0].GetComponent<UIKeyNavigation>().startsSelected = true;
            screen._buttonMenu = menu.cars;
            Label("PressStart", screen.gameObject, "PRESS START");
            return screen.gameObject;
        }
    }
}
