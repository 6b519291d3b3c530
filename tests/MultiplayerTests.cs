// J15-J16: split-screen multiplayer and the garage, from the start; then the rules they rest on.
using System.Linq;
using System.Reflection;
using System.Collections;
using RacingGameKit;
using RacingGameKit.Racers;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one after another; this matters here because the
    /// in-process tests below set GameManager.Instance.Players and GameMaster.Instance.gameType and
    /// search the scene for every object tagged Player.
    /// </summary>
    [Collection("In-process engine")]
    public class MultiplayerTests
    {
        // From the game selector to the rally mode select's MULTIPLAYER screen, with four pads.
        static readonly string[] RallyMultiplayer =
        {
            "pads 4", "wait 50", "key RightArrow", "wait 20", "key RightArrow", "wait 20", "key Return", "wait 300",
            "key Return", "wait 30", "key DownArrow", "wait 20", "key DownArrow", "wait 20", "key DownArrow", "wait 20",
            "key Z", "wait 30",
        };

        // A pad's D-pad pressed for a few frames (1 = right/up, -1 = left/down).
        static string[] DPad(int pad, string axis, int value)
        {
            // Each call is one short push: the axis is set, held for wait 3, returned to 0 and
            // followed by wait 10. For pad 4 and "horizontal" the axis name is
            // win_dpad4horizontal.
            return new[] { "axis win_dpad" + pad + axis + " " + value, "wait 3", "axis win_dpad" + pad + axis + " 0", "wait 10" };
        }

        /// <summary>
        /// Flattens the parts into one script and runs it in a new Game that is disposed on return.
        /// The output is split on "&gt; screen" and the text before the first marker is dropped.
        /// Element i therefore starts with the (i+1)th screen and also holds the output of every
        /// later command up to the next screen.
        /// </summary>
        static string[] Play(params string[][] parts)
        {
            using (Game game = new Game())
            {
                string output = game.Play(parts.SelectMany(p => p).ToArray());
                return output.Split("> screen").Skip(1).ToArray();
            }
        }

        // Camera k of the rig: the position of the car it follows, and the player and car of HUD k.
        static string[] Cameras(string rig, int players)
        {
            // For each k from 0 to players - 1 this emits three inspections, so players = 3 gives
            // nine. The first reads where the car followed by camera k is; the other two read HUD
            // k's player and the position of its car, so the tests can compare them.
            return Enumerable.Range(0, players).SelectMany(k => new[]
            {
                "inspect " + rig + "/MainCamera" + k + " Race_Camera.target.parent.position",
                "inspect " + rig + "/_UI" + k + " CarUI.controller.PlayerNum",
                "inspect " + rig + "/_UI" + k + " CarUI.targetPlayer.transform.position",
            }).ToArray();
        }

        /// <summary>
        /// Returns the rest of the output line after the first "line: " in the screen, or null when
        /// there is none. For example, "A: 5\nB: 6" with line "A" gives "5"; the + 2 skips the ":
        /// ".
        /// </summary>
        static string Value(string screen, string line)
        {
            int i = screen.IndexOf(line + ": ");
            return i < 0 ? null : screen.Substring(i + line.Length + 2).Split('\n')[0];
        }

        // Pads 2-4 join as players 1-3 (pad 4 first confirms the locked RALLY2: LOCKED, not ready);
        // in the race each pad throttles its own player's car (the grid is shuffled: car #k is
        // player[k]), and the results list the players in the order their cars finish (#3, #1, #2).
        [Fact]
        public void ThreePadsJoinGetReadyChooseTrackAndLapsAndRaceWithACameraAndHudEach()
        {
            const string rig = "Camerarig_Rally_3Players(Clone)";
            // With the number appended this names the grid's cars, e.g. "Rally1(Clone)#2".
            const string car = "Rally1(Clone)#";
            // The race script first reads the playerNum of cars #1 to #3. Then, for each pad from
            // 2 to 4, it holds that pad's trigger, reads the throttle of all three cars and
            // releases it, which gives nine readings in pad order. Finally cars #3, #1 and #2 each
            // pass WP1, WP2, WP3 and WP0 five times, matching the five laps.
            string[] race = Enumerable.Range(1, 3).Select(k => "inspect " + car + k + " CarController.playerNum")
                .Concat(Enumerable.Range(2, 3).SelectMany(pad => new[] { "axis win_joystick" + pad + "_right_trigger 1", "wait 2" }
                    .Concat(Enumerable.Range(1, 3).Select(k => "inspect " + car + k + " RGKCar_Engine.throttle"))
                    .Concat(new[] { "axis win_joystick" + pad + "_right_trigger 0" })))
                .Concat(new[] { 3, 1, 2 }.SelectMany(k => Enumerable.Repeat(new[] { "WP1", "WP2", "WP3", "WP0" }, 5)
                    .SelectMany(lap => lap.Select(wp => "enter " + car + k + " " + wp))))
                .Concat(new[] { "wait 150", "screen" }).ToArray();
            // Each screen also holds the output that follows it: screens[2] includes the scene
            // line from the track load, and screens[3] holds the camera and race inspections.
            // screens[4] comes after the finish.
            string[] screens = Play(RallyMultiplayer,
                new[] { "key win_joystick2_button_0", "wait 30", "key win_joystick3_button_0", "wait 30", "key win_joystick4_button_0", "wait 30",
                    "key win_joystick2_button_1", "wait 20", "key win_joystick3_button_1", "wait 20" },
                DPad(4, "horizontal", 1), new[] { "key win_joystick4_button_1", "wait 20", "screen" }, DPad(4, "horizontal", -1),
                new[] { "key win_joystick4_button_1", "wait 20",
                    "screen", "key win_joystick2_button_1", "wait 20", "key DownArrow", "wait 20", "key Z", "wait 20",
                    "key RightArrow", "wait 20", "screen", "key Return", "wait 300", "scene", "screen" },
                Cameras(rig, 3), race);
            // screens[0] is taken after pad 4 has moved right and confirmed.
            Assert.Contains("Player3/CarSelector/Locked: LOCKED", screens[0]);
            Assert.DoesNotContain("Player3/Ready: READY", screens[0]);
            // screens[1] is taken after pad 4 has gone back left and confirmed again; the fourth
            // slot, which no pad joined, keeps its waiting text.
            for (int i = 1; i <= 3; i++)
                Assert.Contains("Player" + i + "/Ready: READY", screens[1]);
            Assert.Contains("Player4/Waiting: Player 4 ready", screens[1]);
            Assert.Contains("Multiplayer TrackConfiguration/Laps: 5", screens[2]);
            Assert.Contains("Multiplayer TrackConfiguration/Icon2: TRACK 2", screens[2]);
            Assert.Contains("[scene] Rally_Stage_2", screens[2]);
            Assert.DoesNotContain("[exception]", screens[2]);
            // The car that HUD k shows must be the car that camera k follows. The NotNull check
            // stops two missing inspections from passing the equality as null == null.
            for (int k = 0; k < 3; k++)
            {
                Assert.Contains(rig + "/_UI" + k + "/LapCounter/Lap: 1 / 5", screens[3]);
                Assert.Equal((k + 1).ToString(), Value(screens[3], rig + "/_UI" + k + " CarUI.controller.PlayerNum"));
                string position = Value(screens[3], rig + "/_UI" + k + " CarUI.targetPlayer.transform.position");
                Assert.NotNull(position);
                Assert.Equal(position, Value(screens[3], rig + "/MainCamera" + k + " Race_Camera.target.parent.position"));
            }
            // player[k] is the player number of car #(k+1); because the grid is shuffled, it can
            // differ from k + 1.
            int[] player = Enumerable.Range(1, 3).Select(k => int.Parse(Value(screens[3], car + k + " CarController.playerNum"))).ToArray();
            // The nine throttle readings, in output order: pad 2's three cars first, then pad 3's,
            // then pad 4's.
            string[] throttle = screens[3].Split('\n').Where(l => l.Contains(" RGKCar_Engine.throttle: ")).Select(l => l.Split(": ")[1]).ToArray();
            for (int pad = 2; pad <= 4; pad++)
            {
                for (int k = 0; k < 3; k++)
                    Assert.Equal(player[k] == pad - 1 ? "1" : "0", throttle[(pad - 2) * 3 + k]);
            }
            // Cars finish in the order #3, #1, #2, so P1 is player[2], P2 is player[0] and P3 is
            // player[1].
            Assert.Contains("_UI/Results/Names/P1: Player " + player[2], screens[4]);
            Assert.Contains("_UI/Results/Names/P2: Player " + player[0], screens[4]);
            Assert.Contains("_UI/Results/Names/P3: Player " + player[1], screens[4]);
        }

        [Fact]
        public void GarageMovesATokenKeepsTheStatsIntoTheRaceAndTheModeSelectResetsThem()
        {
            // Pads 2 and 3 join, and pad 2 pushes down, left, up and right. screens[1] follows
            // both players' confirmations and pad 2's third one. screens[2] follows X and pad 2
            // joining again through the mode select.
            string[] screens = Play(RallyMultiplayer,
                new[] { "key win_joystick2_button_0", "wait 30", "key win_joystick3_button_0", "wait 30" },
                DPad(2, "vertical", -1), DPad(2, "horizontal", -1), DPad(2, "vertical", 1), DPad(2, "horizontal", 1),
                new[] { "screen", "key win_joystick2_button_1", "wait 20", "key win_joystick3_button_1", "wait 20",
                    "key win_joystick2_button_1", "wait 20", "key X", "wait 40", "screen",
                    "key win_joystick2_button_0", "wait 40", "key Z", "wait 30", "key win_joystick2_button_0", "wait 40", "screen" });
            // Prefix of player 1's stat bar lines in the garage; the checks look for a bar's line
            // ending in ": #".
            const string bars = "Multiplayer Local CarSelect/Player1/Garage/";
            Assert.Contains(bars + "MaxSpeed/6: #", screens[0]);
            Assert.DoesNotContain(bars + "Acceleration/5: #", screens[0]);
            Assert.Contains("selected: MenuManager/Multiplayer TrackSelect/", screens[1]);
            Assert.Contains(bars + "MaxSpeed/6: #", screens[1]);
            Assert.DoesNotContain(bars + "Acceleration/5: #", screens[1]);
            // After going back to the mode select and joining again, MaxSpeed's bar 6 is gone and
            // Acceleration's bar 5 is back.
            Assert.DoesNotContain(bars + "MaxSpeed/6: #", screens[2]);
            Assert.Contains(bars + "Acceleration/5: #", screens[2]);

            // In the race, with the throttle held, player 1's car (a token moved into MaxSpeed) reaches
            // a higher top speed than player 2's, both in the top gear
            const string rig = "Camerarig_Rally_2Players(Clone)/";
            // The same garage moves, then both triggers held for wait 1000. The script has one
            // screen, so [0] is the whole race state.
            string race = Play(RallyMultiplayer,
                new[] { "key win_joystick2_button_0", "wait 30", "key win_joystick3_button_0", "wait 30" },
                DPad(2, "vertical", -1), DPad(2, "horizontal", -1), DPad(2, "vertical", 1), DPad(2, "horizontal", 1),
                new[] { "key win_joystick2_button_1", "wait 20", "key win_joystick3_button_1", "wait 20", "key win_joystick2_button_1", "wait 20",
                    "key DownArrow", "wait 20", "key Z", "wait 20", "key Return", "wait 300",
                    "axis win_joystick2_right_trigger 1", "axis win_joystick3_right_trigger 1", "wait 1000", "screen" })[0];
            // The whole screen is passed as the failure message, so the speeds can be read when
            // the comparison fails.
            Assert.True(int.Parse(Value(race, rig + "_UI0/Speed")) > int.Parse(Value(race, rig + "_UI1/Speed")), race);
            // Both HUDs must show gear 6, so the speed gap cannot come from a car left in a lower
            // gear.
            Assert.Contains(rig + "_UI0/Gear: 6", race);
            Assert.Contains(rig + "_UI1/Gear: 6", race);
        }
    
        // F1: two players join by themselves; the laps chosen in the race options are the race's laps.
        [Fact]
        public void F1PlayersJoinByThemselvesAndRaceTheChosenLapsOnTwoScreens()
        {
            const string rig = "Camerarig_F1_2Players(Clone)";
            // No pad presses a join button. screens[1] runs up to the third screen, so it also
            // holds the output of the Z that loads the track.
            string[] screens = Play(
                new[] { "pads 2", "wait 50", "key RightArrow", "wait 20", "key Return", "wait 300", "key Return", "wait 30",
                    "key DownArrow", "wait 20", "key DownArrow", "wait 20", "key Z", "wait 30", "screen", "key Z", "wait 20",
                    "key DownArrow", "wait 20", "key LeftArrow", "wait 20", "screen", "key Z", "wait 400", "screen" },
                Cameras(rig, 2));
            Assert.Contains("Multiplayer TrackSelect/Title: SELECT TRACK", screens[0]);
            Assert.Contains("Multiplayer TrackConfiguration/Laps: 2", screens[1]);
            Assert.Contains("[scene] GP_Canada", screens[1]);
            // The same per-HUD checks as the rally test, for two players and two laps.
            for (int k = 0; k < 2; k++)
            {
                Assert.Contains(rig + "/_UI" + k + "/LapCounter/Lap: 1 / 2", screens[2]);
                Assert.Equal((k + 1).ToString(), Value(screens[2], rig + "/_UI" + k + " CarUI.controller.PlayerNum"));
                Assert.Equal(Value(screens[2], rig + "/_UI" + k + " CarUI.targetPlayer.transform.position"),
                    Value(screens[2], rig + "/MainCamera" + k + " Race_Camera.target.parent.position"));
            }
        }

        /// <summary>
        /// Writes an instance field of any visibility by name. If the name is wrong, GetField
        /// returns null and the call throws NullReferenceException. A private field declared on a
        /// base class is not found with these flags.
        /// </summary>
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        // CameraRig.Setup sorts the "Player" cars by PlayerNum and gives camera k player k+1's car.
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(4)]
        public void EachCameraOfAnOffroadRigFollowsItsOwnPlayersCar(int players)
        {
            GameManager.Instance.Players = players;
            GameMaster.Instance.gameType = GameType.OR;
            // Indexed by playerNum - 1, so targets[i] is the target camera i must get.
            Transform[] targets = new Transform[4];
            // The cars are created in the order 3, 1, 4, 2, keeping only numbers up to players.
            // With 4 players this order differs from PlayerNum, so only sorting can pass; with 2
            // players it is 1, 2, and with 1 player only car 1 is made.
            foreach (int num in new[] { 3, 1, 4, 2 }.Where(n => n <= players))
            {
                GameObject car = new GameObject("Car" + num);
                car.tag = "Player";
                CarController controller = car.AddComponent<CarController>();
                Set(controller, "playerNum", num);
                Set(controller, "playerInitialized", true);
                // A child of the car; the camera's target must be this very transform, checked by
                // reference.
                targets[num - 1] = new GameObject("_CameraTarget").transform;
                targets[num - 1].SetParent(car.transform, false);
            }
            CameraRig rig = new GameObject("Rig").AddComponent<CameraRig>();
            Set(rig, "gameManager", GameManager.Instance);
            Set(rig, "gameMaster", GameMaster.Instance);
            // All four cameras and HUDs are built whatever the player count, each HUD with a child
            // UICamera; slots at players and above are not checked.
            rig.gameCameras = new Camera[4];
            rig.UI = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                rig.gameCameras[i] = new GameObject("Camera" + i, typeof(Camera), typeof(Race_Camera)).GetComponent<Camera>();
                rig.UI[i] = new GameObject("UI" + i, typeof(UIPanel), typeof(CarUI));
                new GameObject("UICamera", typeof(Camera)).transform.SetParent(rig.UI[i].transform, false);
            }
            rig.Setup();
            // The cars are not destroyed, so their Player tag is removed; otherwise later searches
            // by that tag would find them.
            foreach (GameObject car in GameObject.FindGameObjectsWithTag("Player"))
                car.tag = "Untagged";
            for (int i = 0; i < players; i++)
                Assert.Same(targets[i], rig.gameCameras[i].GetComponent<Race_Camera>().target);
        }
    
        // Each car's DynamicAISpawnSystem lists the AI cars, whatever the number of human cars.
        [Fact]
        public void TheAISpawnListOfASplitScreenRaceHoldsEveryAICarAndNoEmptySlot()
        {
            // Cars 0 and 1 are human and each gets a spawn system, so spawn ends up as car 1's;
            // cars 2 and 3 are the AI drivers expected in the list.
            DynamicAISpawnSystem spawn = null;
            RGK_Racer_Pro_AI[] ai = new RGK_Racer_Pro_AI[2];
            for (int i = 0; i < 4; i++)
            {
                GameObject car = new GameObject("SpawnCar" + i);
                car.AddComponent<CarController>().isPlayer = i < 2;
                RGK_Racer_Pro_AI driver = car.AddComponent<RGK_Racer_Pro_AI>();
                driver.carController = car.GetComponent<CarController>();
                if (i >= 2)
                    ai[i - 2] = driver;
                else
                    spawn = car.AddComponent<DynamicAISpawnSystem>();
            }
            // The method returns an IEnumerator. Draining it with MoveNext runs it to the end at
            // once, outside Unity's coroutine scheduler, and every yielded value is ignored.
            IEnumerator list = (IEnumerator)typeof(DynamicAISpawnSystem).GetMethod("GetRacersList", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(spawn, null);
            while (list.MoveNext())
            {
            }
            RGK_Racer_Pro_AI[] racers = (RGK_Racer_Pro_AI[])typeof(DynamicAISpawnSystem).GetField("racersList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(spawn);
            // Both sides are sorted by name, and a null entry sorts as "". An empty slot or a
            // human car in the list changes the sequence or its length of two, so the comparison
            // fails.
            Assert.Equal(ai.OrderBy(r => r.name), racers.OrderBy(r => r == null ? "" : r.name));
        }
    }
}
