// J22-J23: the track generator (its editor's part played by the start's TrackGenerator scene) and
// the credits.
using Xunit;

namespace Tests
{
    public class ToolsTests
    {
        /// <summary>
        /// The TrackGenerator scene saves a track, loads it back and places the finish point, which
        /// the output lines below trace piece by piece.
        /// </summary>
        [Fact]
        public void TrackIsSavedLoadedBackAndGetsItsFinishOnPlay()
        {
            using (Game game = new Game { Scene = "TrackGenerator" })
            {
                string output = game.Play("wait 5", "inspect _FinishPoint Transform.position", "inspect TrackGenerator GameObject.activeSelf",
                    "inspect Short_L45(Clone)/curve1/section_center ChangeTerrain.SettingsRoad");
                // The saved track text is matched exactly, spaces and newlines included.
                Assert.Contains("5 0 0 2 0 1 1 0_0_0 \n0 0 0 2 0 1 1 1-0 1 1 1 -5 0 0 0 0_0_0 \n2 1 0 2 0 1 1 0_0_0", output);
                Assert.Contains("loaded 5 pieces, 15 waypoints", output);
                Assert.Contains("Straight_Short(Clone): (-20.0, 0.0, 80.0) to (-40.0, 0.0, 80.0), heading 270, obstacle at (-30.0, 0.0, 75.0)", output);
                // The 45-degree curve turns the heading from 270 to 315 and moves the end by about
                // (-14.1, 0, 5.9); that end is the same point the finish is given.
                Assert.Contains("Short_L45(Clone): (-40.0, 0.0, 80.0) to (-54.1, 0.0, 85.9), heading 315", output);
                Assert.Contains("_FinishPoint Transform.position: (-54.1, 0.0, 85.9)", output);
                // The generator's object is inactive once the track is played.
                Assert.Contains("TrackGenerator GameObject.activeSelf: False", output);
                // The last piece is a curve: it gets its curve settings too.
                Assert.Contains("section_center ChangeTerrain.SettingsRoad: Curve_iniend", output);
            }
        }

        [Fact]
        public void CreditsRunTheirSlidesThenASecondConfirmSkipsToTheMainMenu()
        {
            using (Game game = new Game { Scene = "Credits" })
            {
                string output = game.Play("wait 7s", "inspect Slide1 UITexture.alpha", "inspect Slide2 UITexture.alpha",
                    "wait 5s", "inspect Slide2 UITexture.alpha", "inspect Slide1 UITexture.depth",
                    "key Return", "wait 2s", "inspect Skip UISprite.alpha", "scene", "key Return", "wait 2s", "scene");
                // The trailing newlines make these checks match exact values only, so an alpha of
                // 1 cannot be matched by a longer number.
                Assert.Contains("Slide1 UITexture.alpha: 1\n", output);
                Assert.Contains("Slide2 UITexture.alpha: 0\n", output);
                Assert.Contains("Slide2 UITexture.alpha: 1\n", output);
                // Five seconds later the second slide is fully shown, and the first slide's depth
                // has changed to -2.
                Assert.Contains("Slide1 UITexture.depth: -2", output);
                // The first Return only brings up the skip prompt, and the scene right after it is
                // still Credits.
                Assert.Contains("Skip UISprite.alpha: 1\n> scene\n[scene] Credits", output);
                // The start index skips past the first scene echo, so this checks that the second
                // Return reaches the main menu.
                Assert.Contains("[scene] OffRoadMainMenuScene", Game.After(output, "key Return", output.IndexOf("> scene")));
                Assert.DoesNotContain("[exception]", output);
            }
        }
    }
}
