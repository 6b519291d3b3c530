// The F1 season (J9): CHAMPIONSHIP opens "Championship Players" (F1ChampionshipPlayers: one or two
// players; two players join on "ChampionshipF1 2PCarSelect", F1ChampionshipMultiplayerGUI), then
// "Championship Setup" (F1ChampionshipSetup: Continue, F1DisableLoadMenu, or New; F1CupSelector
// gives the cars) and the next GP, "Championship Preview" (F1ChampionshipContinue: the standings,
// then race or training). The race comes back to "Championship CircuitDone" (F1CircuitDone) or,
// after the last GP, to "Championship CupWin" / "Championship CupLose" (HeroStatsUpdate,
// F1LoseMenuLabel), the screens DirectorUp names.
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        static GameObject F1Season(MenuContext ctx)
        {
            Game g = ctx.Game;
            CupManager cup = CupObjects(g)[0];

            MenuBehaviour players = ctx.Screen("Championship Players", "CHAMPIONSHIP", ctx.ModeSelect);
            MenuBehaviour join = ctx.Screen("ChampionshipF1 2PCarSelect", "PLAYERS JOIN", players.gameObject);
            MenuBehaviour setup = ctx.Screen("Championship Setup", "SEASON", players.gameObject);
            MenuBehaviour preview = ctx.Screen("Championship Preview", null, setup.gameObject);

            players.useInputs = false;
            ctx.Buttons(players, ("1Player", "1 PLAYER", setup.gameObject), ("2Players", "2 PLAYERS", join.gameObject));
            Add<F1ChampionshipPlayers>(players.gameObject);

            join.useInputs = false;
            F1JoinScreen(join.gameObject);
            join._nextMenu = new[] { setup.gameObject };

            setup.useInputs = false;
            UIButton[] buttons = ctx.Buttons(setup, ("Continue", null, preview.gameObject), ("New", "NEW SEASON", preview.gameObject));
            F1DisableLoadMenu load = Add<F1DisableLoadMenu>(buttons[0].gameObject);
            load.label = Label("Label", buttons[0].gameObject);
            F1ChampionshipSetup season = Add<F1ChampionshipSetup>(setup.gameObject);
            season.cup = cup;
            // The same season for two players (the grid of every F1 race is DirectorUp._numRacersF1).
            season.cup2players = cup;
            season.playerLabels = new UILabel[0];
            season.index1Objects = new[] { buttons[0].gameObject, buttons[1].gameObject };
            season.index2Objects = new[] { Label("Overwrite", setup.gameObject, "START A NEW SEASON OVER THE SAVED ONE? A: YES  B: NO", false).gameObject };
            Add<F1CupSelector>(setup.gameObject);

            F1NextGP(preview, cup);
            F1AfterRace(ctx, preview.gameObject);
            return players.gameObject;
        }

        // The next GP: its preview, track, laps and season, the standings, then race (A) or training (Y).
        static void F1NextGP(MenuBehaviour screen, CupManager cup)
        {
            GameObject go = screen.gameObject;
            screen.useInputs = false;
            F1ChampionshipContinue next = Add<F1ChampionshipContinue>(go);
            next.previews = new GameObject[cup.trackNames.Length];
            for (int i = 0; i < next.previews.Length; i++)
                next.previews[i] = Label("Preview_" + cup.trackNames[i], go, cup.trackNames[i], false).gameObject;
            next.seasonLabel = Label("Season", go);
            next.trackCount = Label("TrackCount", go);
            next.trackLabel = Label("Track", go);
            next.lapsLabel = Label("Laps", go);
            next.firstIndex = Label("Continue", go, "A: CONTINUE").gameObject;
            next.secondIndex = Label("RaceOrTraining", go, "A: RACE  Y: TRAINING", false).gameObject;
            next.thirdIndex = Label("Confirm", go, "A: GO  B: BACK", false).gameObject;
            next.leaderboard = Standings(Obj("Standings", go));
            F1PlayersMenu drivers = Add<F1PlayersMenu>(go);
            drivers._1playerObjects = new[] { Label("Driver", go, "DRIVER: PLAYER").gameObject };
            drivers._2playersObjects = new[] { Label("Drivers", go, "DRIVERS: PLAYER 1, PLAYER 2", false).gameObject };
        }

        // The standings (ChampionshipLeaderBoard) on board: a row per car.
        static ChampionshipLeaderBoard Standings(GameObject board)
        {
            ChampionshipLeaderBoard standings = Add<ChampionshipLeaderBoard>(board);
            standings.playerNames = new UILabel[MaxRacers];
            standings.pointsVariations = new UILabel[MaxRacers];
            standings.totalPoints = new UILabel[MaxRacers];
            standings.numbers = new UILabel[MaxRacers];
            for (int i = 0; i < MaxRacers; i++)
            {
                GameObject row = Obj("Row" + (i + 1), board);
                standings.numbers[i] = Label("Number", row, (i + 1).ToString());
                standings.playerNames[i] = Label("Name", row);
                standings.pointsVariations[i] = Label("Won", row);
                standings.totalPoints[i] = Label("Points", Obj("Total", row));
            }
            return standings;
        }

        // The screens the race comes back to: the GP's result (the unlocked track the first time a
        // GP is done), and after the last GP the season won or lost.
        static void F1AfterRace(MenuContext ctx, GameObject preview)
        {
            MenuBehaviour done = ctx.Screen("Championship CircuitDone", "GP DONE");
            done._nextMenu = new[] { preview };
            GameObject go = done.gameObject;
            F1CircuitDone result = Add<F1CircuitDone>(go);
            result.firstMenu = Obj("Result", go, false);
            result.secondMenu = Obj("Unlocked", go, false);
            result.positionLabel = new[]
            {
                Label("Position1", result.firstMenu), Label("Position2", result.firstMenu),
                Label("Position1", result.secondMenu), Label("Position2", result.secondMenu),
            };
            result.textLabel = new[] { Label("Tokens", result.firstMenu), Label("Tokens", result.secondMenu) };
            // 0: one player, 1 and 2: each of two players.
            result.positionTexture = new UITexture[3];
            for (int i = 0; i < result.positionTexture.Length; i++)
                result.positionTexture[i] = Add<UITexture>("PositionTexture" + i, result.firstMenu, false);
            CupManager cup = CupObjects(ctx.Game)[0];
            result.unlockObjects = new GameObject[cup.trackNames.Length];
            for (int i = 0; i < result.unlockObjects.Length; i++)
                result.unlockObjects[i] = Label("Track" + i, result.secondMenu, "UNLOCKED: " + cup.trackNames[i], false).gameObject;

            MenuBehaviour win = ctx.Screen("Championship CupWin", "SEASON CHAMPION!");
            win._nextMenu = new[] { preview };
            HeroStatsUpdate won = Add<HeroStatsUpdate>(win.gameObject);
            won.win = true;
            won.playerText = Label("Winner", win.gameObject);

            MenuBehaviour lose = ctx.Screen("Championship CupLose", "SEASON OVER");
            lose._nextMenu = new[] { preview };
            Add<HeroStatsUpdate>(lose.gameObject).playerText = Label("Winner", lose.gameObject);
            F1LoseMenuLabel labels = Add<F1LoseMenuLabel>(lose.gameObject);
            labels.position1 = Label("Position1", lose.gameObject);
            labels.position2 = Label("Position2", lose.gameObject, "", false);
        }
    }
}
