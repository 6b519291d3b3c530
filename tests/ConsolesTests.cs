// J20-J21: the Xbox One and Wii U code paths, from the start's console scenes.
using Xunit;

namespace Tests
{
    public class ConsolesTests
    {
        // J20: the title's account picker with nobody signed in, the system's events, a user who
        // signs in at the home, and her progress saved to the console's storage and read back.
        [Fact]
        public void XboxTitleSignsInAndSavesTheProgressToTheConsoleStorage()
        {
            using (Game game = new Game { Scene = "XboxOne_F1Intro" })
            {
                // The change-user screen is the last mode but Quit; Y on it goes back to the title.
                string output = game.Play("wait 60", "pads 1", "guide", "guide", "key Return", "wait 30",
                    "signin Alice", "key UpArrow", "wait 20", "key UpArrow", "wait 20", "key Return", "wait 20",
                    "key Y", "wait 60", "key Return", "wait 30", "key Return", "wait 20", "screen", "click Save",
                    "key Y", "wait 60", "key Return", "wait 30", "key Return", "wait 20", "key Y", "wait 60");
                Assert.Contains("GameMaster: avoid account picker, continue as player", output);
                Assert.Contains("GameMaster: reconnected joystick for player: 1", output);
                Assert.Contains("GameMaster: game constrained", output);
                Assert.Contains("> User Signed In: [1]", output);
                Assert.Contains("GameMaster: new current user: Alice", output);
                Assert.Contains("Main ChangeUser/Who: Who are you? [Alice]", Game.After(output, "screen"));
                Assert.Contains("PP-SaveData: storage successful [1]", Game.After(output, "click Save"));
                string last = output.Substring(output.LastIndexOf("> key Y"));
                Assert.Contains("dataInstance is null", last);
                Assert.Contains("PP-LoadData, exist: storage successful [1]", last);
                Assert.DoesNotContain("[exception]", output);
            }
        }

        // J21: each module's requests (a score upload and a ranking download, an auto match, the NAT
        // session, a data post and search) end in the library's unreachable-network error.
        [Theory]
        [InlineData("WiiURanking", "[WiiU] upload of 83500: False", "[WiiU] ranking: False, 0 rows")]
        [InlineData("WiiUMatchMake", "[WiiU] auto match: False, gathering 0", null)]
        [InlineData("WiiUNetZ", "[WiiU] NAT session: False", null)]
        [InlineData("WiiUDataStore", "[WiiU] post of 9 bytes: False, data id 0", "[WiiU] search: False, 0 results")]
        public void WiiURequestsEndInTheNetworkError(string scene, string z, string x)
        {
            using (Game game = new Game { Scene = scene })
            {
                string output = game.Play("wait 5", "key Z", "key X");
                Assert.Contains(z + ", network error 1180101, return code 0x80010001", output);
                if (x != null)
                    Assert.Contains(x + ", network error 1180101, return code 0x80010001", output);
            }
        }
    }
}
