// J20-J21: the Xbox One and Wii U code paths, from the start's console scenes.
using Xunit;

namespace Tests
{
    public class ConsolesTests
    {
        // J20: the title's account picker (asked by the title itself) with nobody signed in, the
        // system's events, then two users: each one's progress saved on leaving the options and
        // loaded from their own container, never from another's; the Xbox ranking of a GP.
        [Fact]
        public void XboxTitleSignsInAndEachUserLoadsTheirOwnContainer()
        {
            using (Game game = new Game { Scene = "XboxOne_F1Intro" })
            {
                // The change-user screen is the last mode but Quit, Options the one before; Y goes back to the title.
                string output = game.Play("wait 60", "pads 1", "guide", "guide", "key Return", "wait 30",
                    "signin Alice", "key UpArrow", "wait 20", "key UpArrow", "wait 20", "key Return", "wait 20",
                    "key Y", "wait 60", "key Return", "wait 30", "key UpArrow", "wait 20", "key Return", "wait 20",
                    "key LeftArrow", "wait 10", "key X", "wait 20",
                    "signin Bob", "key DownArrow", "wait 20", "key Return", "wait 20", "screen", "key Y", "wait 60",
                    "signout Bob", "key Return", "wait 30", "key Return", "wait 20", "key Y", "wait 60",
                    "key Return", "wait 30", "key DownArrow", "wait 20", "key DownArrow", "wait 20", "key DownArrow", "wait 20",
                    "key Z", "wait 30", "key Z", "wait 20", "key X", "wait 20", "key C", "wait 30", "screen");
                Assert.Contains("GameMaster: calling account picker", output);
                Assert.Contains("GameMaster: avoid account picker, continue as player", output);
                Assert.Contains("GameMaster: reconnected joystick for player: 1", output);
                Assert.Contains("GameMaster: game constrained", output);
                Assert.Contains("> User Signed In: [1]", output);
                Assert.Contains("GameMaster: new current user: Alice", output);
                // Only what follows the first X counts. That X leaves the options, so the volume
                // and the save must come from leaving them.
                Assert.Contains("setFloat, key: musicVolume value: 0.9", Game.After(output, "key X"));
                Assert.Contains("PP-SaveData: storage successful [1]", Game.After(output, "key X"));
                // The first screen dump comes after Bob signs in but before Y confirms him, so the
                // change-user screen still names Alice.
                Assert.Contains("Main ChangeUser/Who: Who are you? [Alice]", Game.After(output, "screen"));
                // Bob's part runs from the first Y after his sign-in up to his sign-out.
                string bob = Game.After(output, "key Y", output.IndexOf("> signin Bob"));
                bob = bob.Substring(0, bob.IndexOf("> signout Bob"));
                Assert.Contains("GameMaster: new current user: Bob", bob);
                // Bob has never saved, so his sign-in finds no data and loads nothing.
                Assert.Contains("dataInstance is null", bob);
                Assert.DoesNotContain("PP-LoadData", bob);
                // Everything after Bob signs out belongs to Alice again, whose container was saved
                // earlier in this same run.
                string alice = Game.After(output, "signout Bob");
                Assert.Contains("GameMaster: new current user: Alice", alice);
                Assert.Contains("PP-LoadData, exist: storage successful [1]", alice);
                // C is pressed only once, as the last step, on the ranking screen.
                string ranking = Game.After(output, "key C");
                Assert.Contains("Leaderboard: starting to load leaderboard data from leaderboard: TTUSA", ranking);
                Assert.Contains("Leaderboard: loading GlobalPosition failed", ranking);
                Assert.Contains("Time Trial Ranking/Cup: TT GP USA", ranking);
                Assert.Contains("Time Trial Ranking/Loading: LOADING...", ranking);
                // The ranking screen's OnEnable fails at the scene's load only (no GP chosen yet)
                Assert.DoesNotContain("[exception]", Game.After(output, "pads 1"));
            }
        }

        // J24: the pad a user signs in with is paired with them, moves to the next user who signs in
        // with it, and is unpaired when that user signs out.
        [Fact]
        public void PadPairsWithTheUserWhoSignsInWithIt()
        {
            using (Game game = new Game { Scene = "XboxOnePairing" })
            {
                // The pad number follows the user name. Both users sign in with pad 1, so the
                // second sign-in takes the pad from Alice.
                string output = game.Play("wait 5", "signin Alice 1", "screen", "signin Bob 1", "signout Bob");
                Assert.Contains("OnControllerPairingChanged: Windows.Xbox.Input.Gamepad:1 - <null>  ->  Alice", output);
                Assert.Contains("UserList: [1]  Alice :  1,", output);
                Assert.Contains(":1 - Alice  ->  Bob", Game.After(output, "signin Bob"));
                Assert.Contains(":1 - Bob  ->  <null>", Game.After(output, "signout Bob"));
            }
        }

        // J21: each module's requests (a score upload and a ranking download, an auto match, the NAT
        // session, a data post and search) end in the library's unreachable-network error.
        [Theory]
        [InlineData("WiiURanking", "[WiiU] upload of 83500: False", "[WiiU] ranking: False, 0 rows")]
        [InlineData("WiiUMatchMake", "[WiiU] auto match: False, gathering 0", null)]
        [InlineData("WiiUNetZ", "[WiiU] NAT session: False", null)]
        [InlineData("WiiUDataStore", "[WiiU] post of 9 bytes: False, data id 0", "[WiiU] search: False, 0 results")]
        public void WiiURequestsEndInTheNetworkError(string scene, string afterZ, string afterX)
        {
            using (Game game = new Game { Scene = scene })
            {
                string output = game.Play("wait 5", "key Z", "key X");
                // Every module, whatever its request, must give this same network error and return
                // code.
                Assert.Contains(afterZ + ", network error 1180101, return code 0x80010001", output);
                // The match-making and NAT scenes check only the request sent by Z; X is pressed
                // anyway.
                if (afterX != null)
                    Assert.Contains(afterX + ", network error 1180101, return code 0x80010001", output);
            }
        }
    }
}
