// J1-J3: the bundle's game selector, the title screen and the menus, from the start.
using Xunit;

namespace Tests
{
    public class StartTests
    {
        /// <summary>
        /// One RightArrow moves the selector to game index 1, which the log names F1Intro; the
        /// first Return loads it, the second Return passes that game's title, and X from its mode
        /// select goes back.
        /// </summary>
        [Fact]
        public void SelectorLoadsTheChosenGameWithItsSavePrefixAndBackReturns()
        {
            using (Game game = new Game())
            {
                string output = game.Play("wait 50", "key RightArrow", "wait 20", "key Return", "wait 300",
                    "key Return", "wait 30", "key X", "wait 300", "scene");
                Assert.Contains("[log] SelectedGame: 1 F1Intro", output);
                Assert.Contains("[scene] F1MainScene", output);
                Assert.Contains("key: F1_", output);
                // Searching only after the X echo ties this check to the scene reported once the
                // back key has been pressed.
                Assert.Contains("[scene] GameSelector", Game.After(output, "key X"));
            }
        }

        [Fact]
        public void TitleWaitsForAKeyThenLoadsTheDataAndOpensTheModeSelect()
        {
            using (Game game = new Game())
            {
                string output = game.Play("wait 50", "key Return", "wait 300", "screen", "key Return", "wait 30", "screen",
                    "inspect WinKeyboard GameObject.activeSelf", "inspect WinGamepad GameObject.activeSelf",
                    "key Z", "wait 20", "key Z", "wait 20", "key Return", "wait 20", "key Return", "wait 400",
                    "key Return", "wait 10", "key DownArrow", "wait 10", "key DownArrow", "wait 10", "key Z", "wait 20", "key Z", "wait 300",
                    "inspect Controls ControlsImages.defaultController");
                // The title is read from the first screen command, which is taken while the title
                // still waits for its key.
                string title = Game.After(output, "screen");
                Assert.Contains("Main Screen/PressStart: PRESS START", title);
                // The slice stops at the next Return echo, so only the title's own screen dump is
                // checked for the absence of MODE SELECT; Substring throws if that echo is
                // missing.
                Assert.DoesNotContain("MODE SELECT", title.Substring(0, title.IndexOf("> key Return")));
                // The start index skips the selector's Return, so the search finds the Return
                // pressed at the title and the menu output that follows it.
                string menu = Game.After(output, "key Return", output.IndexOf("> screen"));
                Assert.Contains("Gamepad #99 remaped as #1", menu);
                Assert.Contains("Main ModeSelect/Title: MODE SELECT", menu);
                // The mode select, hidden when the key was pressed, shows the keyboard's images.
                Assert.Contains("WinKeyboard GameObject.activeSelf: True", menu);
                Assert.Contains("WinGamepad GameObject.activeSelf: False", menu);
                // After a race left by the pause's EXIT, the mode select starts with the keyboard's images.
                Assert.Contains("[scene] Track_Canyon", menu);
                // Searching after the inspect echo keeps the check on the value read once the race
                // has been left.
                Assert.Contains("ControlsImages.defaultController: 6", Game.After(output, "inspect Controls"));
            }
        }

        [Fact]
        public void MenusMoveBetweenScreensAndQuit()
        {
            using (Game game = new Game())
            {
                string output = game.Play("wait 50", "key Return", "wait 300", "key Return", "wait 30",
                    "key DownArrow", "wait 20", "key Z", "wait 20", "screen", "key X", "wait 20",
                    "key UpArrow", "wait 20", "key UpArrow", "wait 20", "key Z", "wait 20");
                Assert.Contains("TimeTrial RaceSelect/Title", Game.After(output, "screen"));
                Assert.Contains("[quit]", Game.After(output, "key X"));
            }
        }
    }
}
