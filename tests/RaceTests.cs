// J17 (the race) and J8 (the championship) from the start; then the rules they rest on: laps and
// positions from the waypoints, points, the cup's progress and what the track's triggers do.
using System.Linq;
using Xunit;

namespace Tests
{
    public class RaceTests
    {
        // From the selector (game index) to the first screen of the CHAMPIONSHIP mode.
        static string[] Championship(int game)
        {
            // One RightArrow per game index; game 0 presses none.
            string[] select = Enumerable.Repeat(new[] { "key RightArrow", "wait 20" }, game).SelectMany(l => l).ToArray();
            string[] title = { "wait 50" };
            string[] mode = { "key Return", "wait 300", "key Return", "wait 30" };
            // From index 2 the championship button is one DownArrow below the first; for indexes 0
            // and 1 the first Z confirms it.
            string[] button = game >= 2 ? new[] { "key DownArrow", "wait 20", "key Z", "wait 20" } : new[] { "key Z", "wait 20" };
            // For example, Championship(2) gives wait 50, two RightArrow/wait pairs, the mode
            // keys, then DownArrow and Z.
            return title.Concat(select).Concat(mode).Concat(button).ToArray();
        }

        // Offroad: the first cup, the Jeep, the preview, then the track after the countdown.
        static readonly string[] OffroadRace = Championship(0).Concat(new[] { "key Z", "wait 20", "key Return", "wait 20", "key Return", "wait 400" }).ToArray();

        // The car passes the track's points in order: one lap.
        static string[] Lap(string car)
        {
            // The lap closes on WP0, after WP1 to WP3.
            return new[] { "enter " + car + " WP1", "enter " + car + " WP2", "enter " + car + " WP3", "enter " + car + " WP0" };
        }

        // After the results, Continue shows the standings, Continue again goes on.
        static readonly string[] Continue = { "wait 150", "key Z", "wait 150", "screen", "key Z", "wait 400" };

        // J4 in the race: the keyboard's throttle (G), steering (arrows), brake (F) and nitro (Z, once
        // the tank is refilled) drive the player's engine.
        [Fact]
        public void ThePlayersKeysDriveTheEngine()
        {
            using (Game game = new Game())
            {
                string engine = "inspect Jeep(Clone) RGKCar_Engine.";
                // TurboRefill is entered before Z is held, so the nitro has fuel when UseNitro is
                // read; each key is released before the next check.
                string output = game.Play(OffroadRace.Concat(new[] {
                    "hold G", "hold LeftArrow", "wait 5", engine + "throttle", engine + "steer", "release G", "release LeftArrow",
                    "hold F", "wait 5", engine + "brake", "release F",
                    "enter Jeep(Clone) TurboRefill", "hold Z", "wait 5", engine + "UseNitro", "release Z" }).ToArray());
                Assert.Contains("RGKCar_Engine.throttle: 1", output);
                Assert.Contains("RGKCar_Engine.steer: -1", output);
                Assert.Contains("RGKCar_Engine.brake: 1", output);
                Assert.Contains("RGKCar_Engine.UseNitro: True", output);
            }
        }

        [Fact]
        public void OffroadRaceRunsFromTheGridToTheResultsAndTheNextTrack()
        {
            using (Game game = new Game())
            {
                // The first screen shows the grid. Screens 2 to 5 come 25, 25, 25 and 50 waits
                // apart, with the throttle alone, then nitro added, then nothing held. Return
                // pauses before screen 6 and resumes before screen 7. The second lap comes before
                // the results, and Continue shows the standings before the next track loads.
                string output = game.Play(OffroadRace.Concat(new[] { "screen", "hold G", "key Q", "wait 25", "screen", "wait 25", "screen",
                        "enter Jeep(Clone) TurboRefill", "hold Z", "wait 25", "screen", "release Z", "release G", "wait 50", "screen", "key Return", "wait 10", "screen", "key Return", "wait 10" })
                    .Concat(Lap("Jeep(Clone)")).Concat(new[] { "screen" }).Concat(Lap("Jeep(Clone)"))
                    .Concat(new[] { "wait 150", "screen" }).Concat(Continue).Concat(new[] { "scene" }).ToArray());
                // There is no Skip here, so screens[0] is the text before the first screen and
                // screens[i] follows the i-th one.
                string[] screens = output.Split("> screen");
                Assert.Contains("[scene] Track_Canyon", screens[0]);
                Assert.Contains("CameraRig/_UI0/Position: 8", screens[1]);
                Assert.Contains("CameraRig/_UI0/LapCounter/Lap: 1 / 2", screens[1]);
                Assert.Contains("CameraRig/_UI0/Gear: N", screens[1]);
                // The throttle in first gear (Q shifts up): the speed rises, more over the same frames with the
                // nitro (Z, the tank refilled) held as well (beyond the HUD's rounding), then falls without throttle
                int[] speed = Enumerable.Range(1, 5).Select(i => int.Parse(screens[i].Split("CameraRig/_UI0/Speed: ")[1].Split('\n')[0])).ToArray();
                Assert.Equal(0, speed[0]);
                // The nitro gain must beat the throttle-only gain by more than 1. For example,
                // speeds 0, 10, 18, 30, 25 give 12 > 8 + 1, with 25 < 30 after release.
                Assert.True(speed[1] > speed[0] && speed[3] - speed[2] > speed[2] - speed[1] + 1 && speed[4] < speed[3], string.Join(" ", speed));
                Assert.Contains("CameraRig/_UI0/Gear: 1", screens[3]);
                Assert.Contains("_UI/PauseMenu/Continue/Label: CONTINUE", screens[6]);
                Assert.DoesNotContain("PauseMenu", screens[7]);
                Assert.Contains("CameraRig/_UI0/LapCounter/Lap: 2 / 2", screens[7]);
                Assert.Contains("_UI/Results/Names/P1: Player", screens[8]);
                Assert.Contains("_UI/Results/Times/P2: OUT", screens[8]);
                // screens[9] also holds the output of the trailing scene command, so the next
                // track's name shows there.
                Assert.Contains("_UI/ChampionshipLeaderboard/Row1/Won: +10", screens[9]);
                Assert.Contains("[scene] Track_Forest", screens[9]);
            }
        }

        [Fact]
        public void WinningTheOffroadCupUnlocksAndSavesTheNextCup()
        {
            using (Game game = new Game())
            {
                // Two laps and Continue, one lap and Continue, then the Z presses through the cup
                // win screens. screens[2] includes the loading of the credits.
                string output = game.Play(OffroadRace.Concat(Lap("Jeep(Clone)")).Concat(Lap("Jeep(Clone)")).Concat(Continue)
                    .Concat(Lap("Jeep(Clone)")).Concat(Continue)
                    .Concat(new[] { "key Z", "wait 30", "key Z", "wait 400", "screen", "key Z", "wait 20", "screen", "key Z", "wait 30" }).ToArray());
                string[] screens = output.Split("> screen");
                // Row1's points after the two races.
                Assert.Contains("Row1/Total/Points: 20", screens[2]);
                Assert.Contains("[scene] Credits", screens[2]);
                Assert.Contains("Championship CupWin/CupIcon0: EASY CUP", screens[3]);
                Assert.Contains("UNLOCKED: NORMAL CUP", screens[4]);
                // A second Play on the same Game starts again from the selector; the locks it
                // shows must reflect the cup won in the first run.
                string next = game.Play(Championship(0).Concat(new[] { "screen" }).ToArray());
                Assert.DoesNotContain("Cup1/Locked", Game.After(next, "screen"));
                Assert.Contains("Cup2/Locked", Game.After(next, "screen"));
            }
        }

        [Fact]
        public void RallyRaceCountsLapsInOrderRanksByProgressAndGivesPoints()
        {
            using (Game game = new Game())
            {
                // Four Z presses go from the championship's first screen to the start of the rally
                // stage.
                string[] car = { "key Z", "wait 20", "key Z", "wait 20", "key Z", "wait 20", "key Z", "wait 400" };
                string output = game.Play(Championship(2).Concat(car)
                    .Concat(new[] { "enter Rally1(Clone) WP2", "enter AI_1(Clone) WP1", "enter AI_1(Clone) WP2", "enter AI_1(Clone) WP3",
                        "enter Rally1(Clone) WP1", "wait 60", "screen", "inspect AI_1(Clone) GameObject.activeSelf", "enter AI_3(Clone) WP1" })
                    .Concat(Lap("Rally1(Clone)").Skip(1)).Concat(new[] { "screen" }).Concat(Lap("Rally1(Clone)")).Concat(new[] { "wait 150", "screen" }).ToArray());
                string[] screens = output.Split("> screen");
                Assert.Contains("[scene] Rally_Stage_1", screens[0]);
                Assert.Contains("_1Player(Clone)/_UI0/Position: 2", screens[1]);
                Assert.Contains("_1Player(Clone)/_UI0/LapCounter/Lap: 1 / 2", screens[1]);
                Assert.Contains("AI_1(Clone) GameObject.activeSelf: True", screens[1]);
                Assert.Contains("_1Player(Clone)/_UI0/LapCounter/Lap: 2 / 2", screens[2]);
                Assert.Contains("_UI/Results/Names/P1: Player", screens[3]);
                // These log lines land in screens[2] because it runs up to the results screen,
                // past the final lap.
                Assert.Contains("Driver 2 has ended in 2 position. Earns 8 points.", screens[2]);
                Assert.Contains("Driver 4 has ended in 3 position. Earns 6 points.", screens[2]);
            }
        }

        // J16 in the rally championship: the tokens of a won race are shown on the next start's car
        // select, a pad's D-pad right spends one on MaxSpeed, and the next race's car has a shorter
        // final drive; the race's end saves the stats.
        [Fact]
        public void ChampionshipTokensAreSpentInTheGarageAndSetUpTheNextRace()
        {
            using (Game game = new Game())
            {
                // The first race uses one Z fewer than this list would suggest, because both Play
                // calls add a Z before it; the final drive is read just after the track loads.
                string[] race = { "key Z", "wait 20", "key Z", "wait 20", "key Z", "wait 400", "inspect Rally1(Clone) RGKCar_Setup.EngineData.GearFinalRatio" };
                string[] laps = Lap("Rally1(Clone)").Concat(Lap("Rally1(Clone)")).Concat(new[] { "wait 150" }).ToArray();
                string first = game.Play(Championship(2).Concat(new[] { "key Z", "wait 20" }).Concat(race).Concat(laps).ToArray());
                // The second start uses one pad, because a single D-pad right push has to spend a
                // token. screens[1] is taken before the push and screens[2] after it; the race
                // output falls into screens[2].
                string next = game.Play(new[] { "pads 1" }.Concat(Championship(2)).Concat(new[] { "key Z", "wait 20", "screen",
                    "axis win_dpad1horizontal 1", "wait 3", "axis win_dpad1horizontal 0", "wait 10", "screen" }).Concat(race).Concat(laps).ToArray());
                // The trailing "\n" makes the check match 5 itself and not, for example, 5.2.
                Assert.Contains("GearFinalRatio: 5\n", first);
                string[] screens = next.Split("> screen");
                Assert.Contains("Garage/Tokens: Player 1 tokens: 4", screens[1]);
                Assert.Contains("Garage/Tokens: Player 1 tokens: 3", screens[2]);
                Assert.Contains("Garage/MaxSpeed/1: #", screens[2]);
                Assert.Contains("GearFinalRatio: 4.9", screens[2]);
                Assert.Contains("RA__CarMaxSpeed value: 1", screens[2]);
            }
        }

        [Fact]
        public void TrackTriggersDoTheirJobsWhenThePlayerEntersThem()
        {
            using (Game game = new Game())
            {
                // Each trigger is entered and its effect inspected at once. The barrel is hit
                // twice, first standing in neutral and then after C and wait 100. Leaving
                // TrackBounds is followed by wait 120 before the recover count is read. A final
                // screen dumps the HUD and trigger texts.
                string output = game.Play(OffroadRace.Concat(new[]
                {
                    "enter Jeep(Clone)/ChasisCollider Turbo", "inspect Jeep(Clone) RGKCar_Engine.UseSpecialNitro",
                    "enter Jeep(Clone) TurboRefill", "inspect Jeep(Clone) RGKCar_Setup.Nitro.NitroLeft",
                    "enter Jeep(Clone) Tunnel", "inspect Jeep(Clone)/HeadLight GameObject.activeSelf",
                    "enter Jeep(Clone) Sunset", "inspect Sunset TriggerSkybox.hadChanged",
                    "enter Jeep(Clone) Crowd", "inspect Crowd AudioSource.isPlaying",
                    "enter Jeep(Clone) CurveWarning", "inspect CurveSign0 UITexture.mainTexture",
                    "enter Jeep(Clone)/SignalChecker Signal", "enter Jeep(Clone) BridgeSwap", "wait 60",
                    "enter Barrier Jeep(Clone)/SideRight",
                    "enter Jeep(Clone) Shortcut", "inspect Jeep(Clone) CarController.pointsContainer",
                    "hit Jeep(Clone) Barrel 20", "inspect Barrel Animation.isPlaying", "inspect Spark0 GameObject.activeSelf",
                    "key C", "wait 100", "hit Jeep(Clone) Barrel 20", "inspect Barrel Animation.isPlaying",
                    "enter Jeep(Clone)/ChasisCollider Mud", "inspect Jeep(Clone) CarController.cts",
                    "exit Jeep(Clone) TrackBounds", "wait 120", "inspect Jeep(Clone) CarController.counterRecovers",
                    "enter Jeep(Clone) FinishCamera", "wait 60", "inspect FinishCamera TriggerCamera.cameraTransformChanged", "screen",
                }).ToArray());
                string race = Game.After(output, "enter Jeep(Clone)/ChasisCollider Turbo");
                // Contains checks the whole text, so the order of the effects is not tested; for
                // the barrel, the False and True readings come from the two separate hits.
                Assert.Contains("UseSpecialNitro: True", race);
                Assert.Contains("NitroLeft: 5", race);
                Assert.Contains("HeadLight GameObject.activeSelf: True", race);
                Assert.Contains("hadChanged: True", race);
                Assert.Contains("Crowd AudioSource.isPlaying: True", race);
                Assert.Contains("mainTexture: curve_left", race);
                Assert.Contains("[log] DERECHA Jeep(Clone) Barrier", race);
                Assert.Contains("pointsContainer: _WayPointsEx", race);
                Assert.Contains("[log] ------salto pulsado!", race);
                // The turbo holds the throttle: standing in neutral the car does not break the barrel, in
                // first gear (C: jump and gear up) it is soon fast enough
                Assert.Contains("Barrel Animation.isPlaying: False", race);
                Assert.Contains("Barrel Animation.isPlaying: True", race);
                Assert.Contains("Spark0 GameObject.activeSelf: True", race);
                Assert.Contains("cts: Mud", race);
                Assert.Contains("counterRecovers: 1", race);
                Assert.Contains("cameraTransformChanged: False", race);
                Assert.Contains("NavigationSign0/Text: L90", race);
                Assert.Contains("_Triggers/BrokenBridge: BRIDGE: FALLEN", race);
                Assert.DoesNotContain("[exception]", race);
            }
        }
    }
}
