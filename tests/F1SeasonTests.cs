// J9: the F1 season from the start, for one and two players; then the rules it rests on: the
// seasons counted and saved, and the places the season's end screens give.
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    public class F1SeasonTests
    {
        // F1's CHAMPIONSHIP, one or two players, then Continue (the cursor moved onto it) or a new season.
        internal static List<string> Season(bool twoPlayers, bool resume = false)
        {
            List<string> lines = TimeTrialTests.ModeSelect(1);
            lines.AddRange(new[] { "key Z", "wait 20" });
            if (twoPlayers)
                lines.AddRange(new[] { "key DownArrow", "wait 20" });
            lines.AddRange(new[] { "key Z", "wait 60" });
            if (resume)
                lines.AddRange(new[] { "key DownArrow", "wait 20", "key UpArrow", "wait 20", "screen" });
            lines.AddRange(new[] { "key Z", "wait 20" });
            return lines;
        }

        // On the next GP screen: on to race or train (Y), two players confirm once more; then the laps.
        static void GP(List<string> lines, bool twoPlayers, int laps, string winner = null, bool training = false)
        {
            // A training GP is entered with C instead of Z.
            lines.AddRange(new[] { "key Z", "wait 20", training ? "key C" : "key Z", "wait 20" });
            if (twoPlayers)
                lines.AddRange(new[] { "key Z", "wait 20" });
            lines.Add("wait 380");
            // The winner's laps are entered before the player's car, so it crosses the line first.
            // A null winner is dropped and the player's car runs alone.
            foreach (string car in new[] { winner, "F1(Clone)" }.Where(c => c != null))
            {
                for (int i = 0; i < laps; i++)
                    lines.AddRange(new[] { "enter " + car + " WP1", "enter " + car + " WP2", "enter " + car + " WP3", "enter " + car + " WP0" });
            }
            // Two players: the second car (found first by name) finishes, the first is out when the time runs out.
            lines.AddRange(new[] { "wait " + (twoPlayers ? 750 : 150), "screen", "key Z", "wait 150" });
            // Training skips one dump, so a raced GP gives three screens and a training one two.
            if (!training)
                lines.AddRange(new[] { "screen", "key Z", "wait 20" });
            lines.AddRange(new[] { "wait 380", "screen" });
        }

        // A whole season of 10 GPs; after each but the last, the GP's result leads on to the next.
        internal static List<string> WholeSeason(bool twoPlayers, string winner)
        {
            List<string> lines = Season(twoPlayers);
            // Only the first GP runs two laps, the rest one.
            for (int i = 0; i < 10; i++)
            {
                if (i > 0)
                    lines.AddRange(new[] { "key Z", "wait 20" });
                GP(lines, twoPlayers, i == 0 ? 2 : 1, winner);
            }
            return lines;
        }

        [Fact]
        public void OnePlayerRacesAGPTrainsOnTheNextAndContinuesTheSavedSeasonAtTheNextStart()
        {
            using (Game game = new Game())
            {
                List<string> lines = Season(false);
                GP(lines, false, 2);
                lines.AddRange(new[] { "key Z", "wait 20", "screen" });
                GP(lines, false, 1, null, true);
                // Split at each "> screen", screens[k] is the output after the k-th dump and
                // screens[0] what came before any. Here the raced GP gives [1] to [3], the added
                // dump [4] and training [5] and [6].
                string[] screens = game.Play(lines.ToArray()).Split("> screen");
                Assert.Contains("[scene] GP_USA", screens[0]);
                Assert.Contains("_UI/Results/Names/P1: Player", screens[1]);
                Assert.Contains("_UI/ChampionshipLeaderboard/Row1/Won: +10", screens[2]);
                Assert.Contains("Championship CircuitDone/Unlocked/Position1: Your position  | 1st", screens[3]);
                // First place earns 4 tokens; an OUT player earns 1 in the two-player test.
                Assert.Contains("Unlocked/Tokens: You unlocked GP_Canada track  | and won 4 tokens", screens[3]);
                Assert.Contains("Championship Preview/TrackCount: Track 2 / 10", screens[4]);
                Assert.Contains("Championship Preview/Standings/Row1/Total/Points: 10", screens[4]);
                Assert.Contains("[scene] GP_Canada", screens[4]);
                Assert.Contains("it is training, no give scores", screens[4]);
                // The last dump, after the training GP, still shows track 2: training neither
                // scores nor moves the season on.
                Assert.Contains("Championship Preview/TrackCount: Track 2 / 10", screens[6]);

                // The same Game keeps its save folder, so this second play is the next start.
                // next[1] is the resume dump, next[2] the one added here.
                string[] next = game.Play(Season(false, true).Concat(new[] { "screen" }).ToArray()).Split("> screen");
                Assert.Contains("Championship Setup/Continue/Label: GP: Canada   Season: 1", next[1]);
                Assert.Contains("Championship Preview/Track: Next GP: GP_Canada", next[2]);
                Assert.Contains("Championship Preview/Standings/Row1/Total/Points: 10", next[2]);
            }
        }

        [Fact]
        public void TwoPlayersJoinAndRaceAGPWithAResultForEach()
        {
            using (Game game = new Game())
            {
                List<string> lines = Season(true);
                // An extra dump of the preview, so the GP's three screens become screens[2] to
                // [4].
                lines.Add("screen");
                GP(lines, true, 2);
                string[] screens = game.Play(lines.ToArray()).Split("> screen");
                Assert.Contains("Championship set up for 2 players", screens[0]);
                Assert.Contains("Championship Preview/Drivers: DRIVERS: PLAYER 1, PLAYER 2", screens[1]);
                Assert.Contains("Player 2 has ended in 1 position. Earns 10 points.", screens[1]);
                Assert.Contains("_UI/Results/Names/P1: Player 2", screens[2]);
                // Only the second car laps, so player 1 is still running when time runs out and
                // ends OUT.
                Assert.Contains("Unlocked/Position1: Player 1 position: OUT", screens[4]);
                Assert.Contains("Unlocked/Position2: Player 2 position: 1st", screens[4]);
                Assert.Contains("Player 1 won 1 tokens and Player 2 won 4 tokens", screens[4]);
                Assert.DoesNotContain("[exception]", string.Join("", screens));
            }
        }

        // The second player wins every GP and the season: the credits, then the winner named and the next season.
        [Fact]
        public void ASeasonWonByTheSecondPlayerNamesHimTheChampion()
        {
            using (Game game = new Game())
            {
                // With no AI winner, the second player's car, found first by name, wins every GP.
                List<string> lines = WholeSeason(true, null);
                lines.AddRange(new[] { "wait 10s", "key Return", "wait 2s", "key Return", "wait 400", "screen", "key Z", "wait 60", "screen" });
                string[] screens = game.Play(lines.ToArray()).Split("> screen");
                // Counted from the end: [Length-1] follows the last dump, [Length-2] the CupWin
                // one and [Length-3] the last GP's final screen. The last GP's leaderboard dump at
                // [Length-4] runs on into the credits' scene load.
                Assert.Contains("_UI/ChampionshipLeaderboard/Row1/Name: Player 2", screens[screens.Length - 4]);
                Assert.Contains("[scene] Credits", screens[screens.Length - 4]);
                Assert.Contains("Championship CupWin/Winner: Player 2 win the Championship!", screens[screens.Length - 2]);
                // The next season starts again with the first GP's laps.
                Assert.Contains("Championship Preview/Laps: Laps:2", screens[screens.Length - 1]);
            }
        }
    }

    // A whole season lost, in a class of its own so that it runs beside the tests above.
    public class F1SeasonEndTests
    {
        // The AI car wins every GP: the player ends the season second and the next season starts,
        // then and at the next start.
        [Fact]
        public void ASeasonLostEndsWithThePlayersPlaceAndTheNextSeasonIsCountedAndSaved()
        {
            using (Game game = new Game())
            {
                // The AI car finishes first in each GP and the player second.
                List<string> lines = F1SeasonTests.WholeSeason(false, "AI_F1(Clone)");
                lines.AddRange(new[] { "key Z", "wait 20", "screen" });
                string[] screens = game.Play(lines.ToArray()).Split("> screen");
                // The same layout from the end: the leaderboard, then the CupLose screen, then the
                // next season's preview.
                string last = screens[screens.Length - 3];
                Assert.Contains("_UI/ChampionshipLeaderboard/Row2/Name: Player", last);
                // 80 points is second place in all 10 GPs at 8 each.
                Assert.Contains("_UI/ChampionshipLeaderboard/Row2/Total/Points: 80", last);
                Assert.Contains("Championship CupLose/Position1: Your position: 2nd", screens[screens.Length - 2]);
                Assert.Contains("Championship Preview/Season: Season 2", screens[screens.Length - 1]);
                Assert.Contains("Championship Preview/Track: Next GP: GP_USA", screens[screens.Length - 1]);

                // A second play on the same save folder; the resume lines hold a single dump.
                string next = Game.After(game.Play(F1SeasonTests.Season(false, true).ToArray()), "screen");
                Assert.Contains("Championship Setup/Continue/Label: GP: USA   Season: 2", next);
            }
        }
    }
}
