// J10, J11, J13, J14: time trial, time attack, arcade and training from the start, then the rules
// they rest on (record comparison, time added, time out).
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class TimeTrialTests
    {
        // The mode select of the nth game of the selector (0 offroad, 2 rally, 3 NASCAR).
        public static List<string> ModeSelect(int game)
        {
            List<string> lines = new List<string> { "wait 50" };
            for (int i = 0; i < game; i++)
                lines.AddRange(new[] { "key RightArrow", "wait 20" });
            lines.AddRange(new[] { "key Return", "wait 300", "key Return", "wait 30" });
            return lines;
        }

        // Down to the nth mode button, then in.
        static void Mode(List<string> lines, int downs)
        {
            for (int i = 0; i < downs; i++)
                lines.AddRange(new[] { "key DownArrow", "wait 20" });
            lines.AddRange(new[] { "key Z", "wait 20" });
        }

        // A lap: the points of the route, the last one after the given frames.
        static void Lap(List<string> lines, string car, int frames)
        {
            // Only the wait before WP0 varies, so two laps differ by their frame counts: in the
            // tests, 20 frames less makes a lap 0.400 s shorter.
            lines.AddRange(new[] { "enter " + car + " WP1", "enter " + car + " WP2", "enter " + car + " WP3", "wait " + frames, "enter " + car + " WP0" });
        }

        // Rally's first time-trial stage, three laps; back to the race select.
        public static string[] RallyTimeTrial(int lap1, int lap2)
        {
            List<string> lines = ModeSelect(2);
            Mode(lines, 2);
            lines.Add("screen");
            RallyTimeTrialRace(lines, lap1, lap2);
            return lines.ToArray();
        }

        // From the race select: the stage, the car, the race.
        static void RallyTimeTrialRace(List<string> lines, int lap1, int lap2)
        {
            // Three Z presses pick the stage and the car and start; G is held through all three
            // laps and released only after the Return that leaves the end screen.
            lines.AddRange(new[] { "key Z", "wait 20", "key Z", "wait 20", "key Z", "wait 400", "hold G" });
            Lap(lines, "Rally1(Clone)", lap1);
            Lap(lines, "Rally1(Clone)", lap2);
            // The third lap always waits 50 frames, so two runs differ only in their first two
            // laps.
            Lap(lines, "Rally1(Clone)", 50);
            lines.AddRange(new[] { "wait 200", "screen", "key Return", "wait 400", "release G", "screen" });
        }

        // A World Rally Cup stage (0 easy, 1 normal, 2 hard) with its two checkpoints.
        static List<string> WorldRallyCup(int cup)
        {
            List<string> lines = ModeSelect(2);
            Mode(lines, 0);
            for (int i = 0; i < cup; i++)
                lines.AddRange(new[] { "key DownArrow", "wait 20" });
            lines.AddRange(new[] { "key Z", "wait 20", "key Z", "wait 20", "key Z", "wait 400", "hold G",
                "enter Rally1(Clone) WP1", "enter Rally1(Clone) CheckPoint1", "wait 5", "screen" });
            return lines;
        }

        [Fact]
        public void TimeTrialShowsLapTimesAgainstTheRecordAndKeepsTheBest()
        {
            using (Game game = new Game())
            {
                // Laps of 100 and 150 frames give lap 1 a time of 00:04:540 and a total of
                // 00:08:700, which becomes the race select's best time once Return leaves the
                // results.
                string first = game.Play(RallyTimeTrial(100, 150));
                Assert.Contains("_UI/TimeTrialLaps/Lap1: 00:04:540", first);
                Assert.Contains("_UI/TimeTrialPanel/Total: 00:08:700", first);
                Assert.Contains("MenuManager/TimeTrial RaceSelect/BestTime: 00:08:700", Game.After(first, "key Return", first.IndexOf("TimeTrialPanel/Total")));

                // Lap 1 is 20 frames shorter (- 0.400) and lap 2 is 50 frames longer (+ 1.000);
                // the net 0.600 s loss makes this run worse, so the best time stays at 00:08:700
                // both before and after it.
                string next = game.Play(RallyTimeTrial(80, 200));
                // Searching after the first screen echo reads the best time shown before the
                // second race starts.
                Assert.Contains("TimeTrial RaceSelect/BestTime: 00:08:700", Game.After(next, "screen"));
                Assert.Contains("_UI/TimeTrialLaps/Diff1: - 00:00:400", next);
                Assert.Contains("_UI/TimeTrialLaps/Diff2: + 00:01:000", next);
                // This log text is the one written when the new time loses to the stored one.
                Assert.Contains("es peor este tiempo que el anterior", next);
                Assert.Contains("TimeTrial RaceSelect/BestTime: 00:08:700", Game.After(next, "key Return", next.IndexOf("TimeTrialPanel/Total")));
            }
        }

        [Fact]
        public void WorldRallyCupAddsTimeAtCheckpointsAndAWonCupShowsItsPrizeAndBest()
        {
            using (Game game = new Game())
            {
                // The hard cup is used here: the car takes WP2 and CheckPoint2, finishes the lap
                // at WP0, and then Returns pass the end screen.
                List<string> lines = WorldRallyCup(2);
                lines.AddRange(new[] { "enter Rally1(Clone) WP2", "enter Rally1(Clone) CheckPoint2", "wait 100",
                    "enter Rally1(Clone) WP3", "wait 100", "enter Rally1(Clone) WP0", "wait 100", "screen",
                    "key Return", "wait 600", "key Return", "wait 20", "key Return", "wait 200", "screen",
                    "key Z", "wait 20", "key DownArrow", "wait 20", "key DownArrow", "wait 20", "screen" });
                string output = game.Play(lines.ToArray());
                // Both checks search from the first screen dump, the one taken just after
                // CheckPoint1.
                Assert.Contains("TimeAttack/Time: 37", Game.After(output, "screen"));
                Assert.Contains("TimeAttack/Extra: +10", Game.After(output, "screen"));
                // The start index jumps to the WP0 echo, so the search reads the screen dump taken
                // after the finish, including the credits scene that the Returns lead to.
                string end = Game.After(output, "screen", output.IndexOf("> enter Rally1(Clone) WP0"));
                Assert.Contains("FinishLabel: Congratulations!", end);
                Assert.Contains("TimeAttack/Total: 00:06:680", end);
                Assert.Contains("_UI/TimeTrialPanel/Total: 00:06:680", end);
                Assert.Contains("[scene] Credits", end);
                Assert.Contains("WorldRallyCup WinUnlock/Unlock_Sport: UNLOCKED: SPORT", end);
                // The search starts at the credits scene, so the best time is read from the
                // difficulty select reached by the keys pressed after the credits.
                Assert.Contains("WorldRallyCup DifficultySelect/BestTime: 00:06:680", Game.After(output, "key DownArrow", output.IndexOf("[scene] Credits")));
            }
        }

        [Fact]
        public void WorldRallyCupEndsWhenTheTimeRunsOut()
        {
            using (Game game = new Game())
            {
                List<string> lines = WorldRallyCup(0);
                // No further point is entered, so the 38 s wait lets the clock run down and end
                // the stage.
                lines.AddRange(new[] { "wait 38s", "screen" });
                string output = game.Play(lines.ToArray());
                string end = Game.After(output, "wait 38s");
                Assert.Contains("PlayMusicEffectsGameOver", end);
                Assert.Contains("FinishLabel: Game over", end);
                Assert.Contains("TimeAttack/Time: 0", end);
                Assert.DoesNotContain("TimeAttack_WRC_Easy_CheckPoint0", end);
            }
        }

        [Fact]
        public void ArcadeOpensItsCheckpointsOneAtATime()
        {
            using (Game game = new Game())
            {
                // NASCAR's first mode is used: one lap, then two checkpoint triggers in a row, of
                // which only the first must count.
                List<string> lines = ModeSelect(3);
                Mode(lines, 0);
                lines.AddRange(new[] { "key Z", "wait 20", "key Z", "wait 20", "key Z", "wait 400", "hold G" });
                Lap(lines, "Nascar1(Clone)", 100);
                lines.AddRange(new[] { "enter Nascar1(Clone) CheckPointTrigger_1", "enter Nascar1(Clone) CheckPointTrigger_2", "wait 5", "screen", "wait 200" });
                Lap(lines, "Nascar1(Clone)", 5);
                lines.AddRange(new[] { "enter Nascar1(Clone) CheckPointTrigger_2", "wait 5", "screen" });
                string output = game.Play(lines.ToArray());
                string first = Game.After(output, "enter Nascar1(Clone) CheckPointTrigger_1");
                Assert.Contains("CheckPointNum: 1", first);
                // The slice up to the wait 200 echo covers the dump taken right after both
                // triggers, so entering trigger 2 there must not raise the count to 2.
                Assert.DoesNotContain("CheckPointNum: 2", first.Substring(0, first.IndexOf("> wait 200")));
                Assert.Contains("_GoalManager/Goal: BEAT THE CLOCK", first);
                Assert.Contains("TimeAttack/Time: 35", first);
                // After another lap, entering CheckPointTrigger_2 again makes the count 2.
                Assert.Contains("CheckPointNum: 2", Game.After(output, "wait 200"));
            }
        }

        [Fact]
        public void TrainingRacesTheChosenCarOnTheTrainingTrack()
        {
            using (Game game = new Game())
            {
                // Offroad's fourth mode button is the training menu; its screen dump lists the car
                // labels, then one DownArrow and Return start the race.
                List<string> lines = ModeSelect(0);
                Mode(lines, 3);
                lines.AddRange(new[] { "screen", "key DownArrow", "wait 20", "key Return", "wait 400", "scene", "hold G" });
                Lap(lines, "Land(Clone)", 100);
                lines.AddRange(new[] { "wait 100", "screen" });
                string output = game.Play(lines.ToArray());
                Assert.Contains("MenuManager/Training Menu/Land/Label: LAND", output);
                // The track scene may be any of three name variants, and the newline in the
                // pattern stops longer names from matching.
                Assert.Matches(@"\[scene\] Track_Training(_night|_Atardece)?\n", Game.After(output, "scene"));
                Assert.Contains("_UI/Results/Names/P1: Player", output);
                // A single lap whose last wait is 100 frames is logged as the player's result.
                Assert.Contains("_UI/Results/Times/P1: 00:08:580", output);
            }
        }
    }
}
