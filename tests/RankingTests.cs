// J18, J19: the ranking screen and the achievements from the start, then the rules they rest on
// (a failed download).
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class RankingTests
    {
        /// <summary>
        /// The race script is copied into a new list, so the array passed in is left unchanged; C
        /// then opens the ranking.
        /// </summary>
        static string[] ThenRanking(string[] race)
        {
            List<string> lines = new List<string>(race);
            lines.AddRange(new[] { "wait 20", "key C", "wait 30", "screen" });
            return lines.ToArray();
        }

        [Fact]
        public void RankingSendsTheBestTimeAndShowsTheBoards()
        {
            using (Game game = new Game())
            {
                string output = game.Play(ThenRanking(TimeTrialTests.RallyTimeTrial(100, 150)));
                string ranking = Game.After(output, "key C");
                // The uploaded 8700 is the same time shown as 00:08:700 in every board's Score.
                Assert.Contains("uploading score (8700) to steam leaderboard (TT1)", ranking);
                foreach (string board in new[] { "TOP", "FRIENDS", "NEAR" })
                {
                    Assert.Contains("Ranking/pnl_" + board + "/Row1/Position: 1", ranking);
                    Assert.Contains("Ranking/pnl_" + board + "/Row1/Name: Player", ranking);
                    Assert.Contains("Ranking/pnl_" + board + "/Row1/Score: 00:08:700", ranking);
                }
                // Each board must hold only Row1, and no error panel may appear.
                Assert.DoesNotContain("Row2", ranking);
                Assert.DoesNotContain("pnl_ErrorRanking", ranking);
            }
        }

        [Fact]
        public void FinishingUnlocksTheCupsAchievementOnce()
        {
            using (Game game = new Game())
            {
                string first = game.Play(TimeTrialTests.RallyTimeTrial(100, 150));
                Assert.Contains("setInt, key: RA_Rally_Achievement_1 value: 1", first);
                Assert.Contains("AchievementManager: achievement 1 unlocked", first);
                // The cup's second achievement, by position (first).
                Assert.Contains("AchievementManager: achievement 5 unlocked", first);
                // A second run on the same Game must still finish and log HECHO, but must not
                // unlock either achievement again.
                string next = game.Play(TimeTrialTests.RallyTimeTrial(100, 150));
                Assert.Contains("HECHO", next);
                Assert.DoesNotContain("achievement 1 unlocked", next);
                Assert.DoesNotContain("achievement 5 unlocked", next);
            }
        }

        [Fact]
        public void AFailedDownloadIsTriedOnceMoreThenShowsTheError()
        {
            using (Game game = new Game())
            {
                List<string> lines = TimeTrialTests.ModeSelect(2);
                lines.AddRange(new[] { "key DownArrow", "wait 20", "key DownArrow", "wait 20", "key Z", "wait 20",
                    "steam offline", "key C", "wait 30", "screen", "wait 60", "screen" });
                string output = game.Play(lines.ToArray());
                string ranking = Game.After(output, "key C");
                // The split gives one more part than there are matches, so 3 parts means two
                // failures: the first try and one retry.
                Assert.Equal(2, ranking.Split("Leaderboard could not be found").Length - 1);
                // Before wait 60 the error panel is not shown yet; after it, the error message is
                // shown and no row ever appears.
                Assert.DoesNotContain("pnl_ErrorRanking", ranking.Substring(0, ranking.IndexOf("> wait 60")));
                Assert.Contains("Ranking/pnl_ErrorRanking/Message: RANKING NOT AVAILABLE", Game.After(output, "wait 60"));
                Assert.DoesNotContain("Row1", ranking);
            }
        }
    }
}
