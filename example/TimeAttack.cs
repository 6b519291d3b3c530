// Time attack (J11: rally's World Rally Cup) and arcade (J13: NASCAR): the cup select
// (TimeAttackCupManager; Y asks for the ranking), the car select (WorldRallyCupCarSelect with a
// CarSelector) and the win screen a won cup comes back to after the credits (TimeAttackWinMenu).
// In the race the camera rig holds the countdown (TimeAttackManager); a rally track holds the
// checkpoints "_TimeAttack/CheckPoint1..2" (TriggerCheckPoint), a NASCAR track "_CheckPoints" with the
// first checkpoint, which GoalManager copies once per further lap.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        // The menus the race comes back to, and rally's training cup.
        static void ModeSettings(Game g, DirectorUp du)
        {
            du.arcadeDifficultySelect = g.Type == GameType.RALLY ? "WorldRallyCup DifficultySelect" : "Arcade DifficultySelect";
            du.trainingCup = TrainingCup(g);
        }

        static GameObject TimeAttack(MenuContext ctx)
        {
            Game g = ctx.Game;
            bool rally = g.Type == GameType.RALLY;
            string name = rally ? "WorldRallyCup" : "Arcade";
            CupManager[] cups = new CupManager[rally ? 3 : 2];
            for (int i = 0; i < cups.Length; i++)
            {
                string track = rally ? "Rally_Stage_" + (2 * i + 1) : "Nascar_Speedway_" + (i + 1);
                cups[i] = ModeCup(g, (rally ? "WRC_" : "Arcade_") + (Difficulty)i, rally ? GameMode.WorldRallyCup : GameMode.Arcade, (Difficulty)i, new[] { track }, rally ? 1 : 3);
                cups[i].playerCar = rally ? CarType.Rally1 : CarType.Nascar1;
                cups[i].maxTime = 30f;
                cups[i].extraTime = 10f;
                cups[i].numOfCheckPointsToSAVE = rally ? 2 : 3;
                cups[i].checkPointsDetection = rally ? CheckPointsDetect.All : CheckPointsDetect.OnlyInitialAndFinal;
                cups[i].stopRaceAfterRaceFinish = true;
                cups[i].nameRootWinUnlockMenu = name + " WinUnlock";
                RankingCategory(ctx, cups[i].name, (uint)(i + 1));
            }
            if (rally)
            {
                cups[1].nameWinUnlockMenu = "Unlock_Sport";
                cups[2].nameWinUnlockMenu = "Unlock_Sport";
            }
            else
            {
                cups[1].carsToUnlock = new[] { Car("Nascar5", true, CarType.Nascar5) };
                cups[1].nameWinUnlockMenu = "Unlock_Nascar5";
            }
            Achievement(cups[0], 2);
            Achievement(cups[1], 3, true);

            MenuBehaviour select = ctx.Screen(name + " DifficultySelect", rally ? "WORLD RALLY CUP" : "ARCADE", ctx.ModeSelect);
            select.useInputs = false;
            TimeAttackCupManager manager = Add<TimeAttackCupManager>(select.gameObject);
            manager.cups = cups;
            UIButton[] buttons = new UIButton[cups.Length];
            for (int i = 0; i < cups.Length; i++)
                buttons[i] = Button("Cup" + i, select.gameObject, cups[i].cupName);
            buttons[0].GetComponent<UIKeyNavigation>().startsSelected = true;
            select._buttonMenu = buttons;
            manager.playerName = Label("PlayerName", select.gameObject);
            manager.playerBestTime = Label("BestTime", select.gameObject);

            MenuBehaviour carSelect = ctx.Screen(name + " CarSelect", "CHOOSE A CAR", select.gameObject);
            carSelect.useInputs = false;
            Add<WorldRallyCupCarSelect>(carSelect.gameObject);
            SingleCarSelect(carSelect, g);
            select._nextMenu = new[] { carSelect.gameObject, Ranking(ctx) };

            MenuBehaviour win = ctx.Screen(name + " WinUnlock", "CONGRATULATIONS!");
            win._nextMenu = new[] { select.gameObject };
            TimeAttackWinMenu winMenu = Add<TimeAttackWinMenu>(win.gameObject);
            winMenu.winMenus = new[] { Label(cups[1].nameWinUnlockMenu, win.gameObject, "UNLOCKED: " + (rally ? "SPORT" : "NASCAR5"), false).gameObject };
            return select.gameObject;
        }

        // The time-attack HUD of a camera rig: the countdown, the split against the best and the
        // time added at a checkpoint.
        static void TimeAttackHud(GameObject rig)
        {
            TimeAttackManager manager = Add<TimeAttackManager>(rig);
            manager.numPlayer = 1;
            manager.timeUIMainPanel = Obj("TimeAttack", rig);
            manager.timeLabel = Label("Time", manager.timeUIMainPanel);
            manager.totalTimeLabel = Label("Total", manager.timeUIMainPanel);
            manager.bestTotalTimeLabel = Label("Best", manager.timeUIMainPanel);
            manager.bestTimeLabel = Label("Split", manager.timeUIMainPanel);
            manager.bestTimeLabel.enabled = false;
            manager.extraTimeLabel = Label("Extra", manager.timeUIMainPanel);
            manager.extraTimeLabel.enabled = false;
        }

        // A track's checkpoints: rally's at the second and third points of the route, NASCAR's at the line.
        static void TimeAttackTrack(Game g)
        {
            if (g.Type == GameType.RALLY)
            {
                GameObject root = Obj("_TimeAttack");
                for (int i = 1; i <= 2; i++)
                    CheckPoint("CheckPoint" + i, root).transform.position = new Vector3(0f, 0f, 100f * i);
            }
            else if (g.Type == GameType.NASCAR)
            {
                CheckPoint("CheckPoint", Obj("_CheckPoints"));
                GoalManager goals = Add<GoalManager>("_GoalManager");
                if (checkPointPrefab == null)
                    checkPointPrefab = CheckPoint(Host.Prefab("CheckPointTrigger"));
                goals.checkPointPrefab = checkPointPrefab;
                goals.goalTexts = new List<GameObject>();
                foreach (string text in new[] { "REACH THE CHECKPOINT", "BEAT THE CLOCK", "LAST LAP" })
                    goals.goalTexts.Add(Label("Goal", goals.gameObject, text, false).gameObject);
                goals.allCheckPoints = new List<TriggerCheckPoint>();
            }
        }

        static TriggerCheckPoint checkPointPrefab;

        static TriggerCheckPoint CheckPoint(string name, GameObject parent)
        {
            return CheckPoint(Obj(name, parent));
        }

        static TriggerCheckPoint CheckPoint(GameObject go)
        {
            TriggerCheckPoint point = Add<TriggerCheckPoint>(go);
            point.detectPlayerOnly = true;
            Add<BoxCollider>(go).isTrigger = true;
            return point;
        }
    }
}
