// J4-J7: input, the options screen, the language and the saves, from the start; then the rules
// they rest on (key prefixes, a fresh profile, a save file that does not parse).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Same collection as MultiplayerTests. WithProfile below changes Host.DataPath, a static
    /// prefix and Host.SystemLanguage for the whole process.
    /// </summary>
    [Collection("In-process engine")]
    public class SettingsTests
    {
        // The selector (RightArrow: F1), the title, and OPTIONS on the mode select.
        static string[] ToOptions(int right = 1)
        {
            // With the default of 1 this is F1; 2 is Rally. "display" logs the display settings as
            // applied at start. The two UpArrows move to OPTIONS from the default row.
            return new[] { "wait 50" }.Concat(Enumerable.Repeat(new[] { "key RightArrow", "wait 20" }, right).SelectMany(k => k))
                .Concat(new[] { "key Return", "wait 300", "display", "key Return", "wait 30",
                    "key UpArrow", "wait 20", "key UpArrow", "wait 20", "key Z", "wait 30" }).ToArray();
        }

        static string[] Keys(params string[] keys)
        {
            return keys.SelectMany(k => new[] { "key " + k, "wait 20" }).ToArray();
        }

        static string[] Lines(params string[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        // J4: player 1 on a pad moves, confirms and cancels through the menus; a second pad joins.
        [Fact]
        public void PadsDriveTheMenusAndASecondPadIsAssigned()
        {
            string[] right = { "axis win_dpad1horizontal 1", "wait 3", "axis win_dpad1horizontal 0", "wait 20" };
            string[] up = { "axis win_dpad1vertical 1", "wait 3", "axis win_dpad1vertical 0", "wait 20" };
            using (Game game = new Game())
            {
                string output = game.Play(Lines(new[] { "pads 2", "wait 50" }, right, right,
                    new[] { "key win_joystick1_button_1", "wait 300", "key win_joystick1_button_0", "wait 30" }, up, up,
                    new[] { "key win_joystick1_button_1", "wait 30" }, right, new[] { "screen", "key win_joystick1_button_0", "wait 30" },
                    up, up, new[] { "key win_joystick1_button_1", "wait 30", "key win_joystick2_button_0", "wait 30" }));
                Assert.Contains("[log] SelectedGame: 2 RallyIntro", output);
                Assert.Contains("Gamepad #1 remaped as #1", output);
                // One D-pad right on the Resolution row moves it to 1920x1080, which is saved as
                // index 1.
                Assert.Contains("Options/Resolution/Value: 1920x1080", Game.After(output, "screen"));
                Assert.Contains("setInt, key: RA_ResolutionIndex value: 1", output);
                Assert.Contains("UNASSIGNED GAMEPAD (2) PRESSED BUTTON, ASSIGNING TO PLAYER", Game.After(output, "key win_joystick2_button_0"));
            }
        }

        // J5: a fresh profile's options; resolution, full screen, quality and volumes changed,
        // saved under the game's prefix, and applied at the next start.
        [Fact]
        public void OptionsAreSavedAndAppliedAtTheNextStart()
        {
            using (Game game = new Game())
            {
                // The first dump shows a fresh profile. The keys then change resolution, full
                // screen, quality and effects volume, and X leaves the screen, which saves them.
                string first = game.Play(Lines(ToOptions(), new[] { "screen" },
                    Keys("RightArrow", "DownArrow", "RightArrow", "DownArrow", "LeftArrow", "DownArrow", "DownArrow", "DownArrow", "LeftArrow", "X")));
                Assert.Contains("[display] 1280x720 windowed, quality High", first);
                string fresh = Game.After(first, "screen");
                Assert.Contains("Options/Resolution/Value: 1280x720", fresh);
                Assert.Contains("Options/FullScreen/Value: No", fresh);
                Assert.Contains("Options/Quality/Value: High", fresh);
                Assert.Contains("setFloat, key: F1_effectsVolume value: 0.9", first);

                string next = game.Play(Lines(ToOptions(), new[] { "screen" }));
                // The next start applies the saved values before the options screen is opened.
                Assert.Contains("[display] 1920x1080 full screen, quality Medium", next);
                Assert.Contains("Options/Quality/Value: Medium", Game.After(next, "screen"));
                Assert.Contains("getFloat, key: F1_effectsVolume, value: 0.9", next);
            }
        }

        // J6: Spanish chosen in F1's options changes the option texts at once, the selector's
        // texts, and the titles of the next options screen (OffRoad's).
        [Fact]
        public void ChoosingALanguageChangesTheTextsOnScreen()
        {
            using (Game game = new Game())
            {
                string output = game.Play(Lines(ToOptions(), Keys("DownArrow", "DownArrow", "DownArrow", "RightArrow", "RightArrow"),
                    new[] { "screen" }, Keys("X"), new[] { "key X", "wait 300", "screen", "key Return", "wait 5", "screen", "wait 300",
                        "key Return", "wait 30", "key UpArrow", "wait 20", "key UpArrow", "wait 20", "key Z", "wait 30", "screen" }));
                string[] screens = output.Split("> screen").Skip(1).ToArray();
                Assert.Contains("Options/Title: Options", screens[0]);
                Assert.Contains("Options/Language/Value: Español", screens[0]);
                Assert.Contains("Options/FullScreen/Value: No", screens[0]);
                Assert.Contains("Options/Quality/Value: Alta", screens[0]);
                // The hint still reads in English on the screen where the language was just
                // changed.
                Assert.Contains("Canvas/Hint: Arrows: choose and change - X: back", screens[0]);
                Assert.Contains("Canvas/SelectText: ELIGE UN JUEGO", screens[1]);
                Assert.Contains("LevelLoader/LoadingText: CARGANDO...", screens[2]);
                Assert.Contains("Options/Title: Opciones", screens[3]);
                Assert.Contains("Options/Quality/Title: Calidad", screens[3]);
            }
        }

        // J7: the progress saved from Rally is kept under Rally's prefix in PlayerPrefs and in the
        // SteamCloud file, read back at the next start, and not seen by F1.
        [Fact]
        public void ProgressIsSavedUnderTheGamesPrefixAndReadBackAtTheNextStart()
        {
            using (Game game = new Game())
            {
                string first = game.Play(Lines(ToOptions(2), Keys("DownArrow", "DownArrow", "DownArrow", "DownArrow", "LeftArrow", "X")));
                Assert.Contains("DATA SAVED", first);
                // PlayerPrefs.txt holds one tab-separated line per key: its type, then the key
                // with the game's prefix.
                Assert.Contains("int\tRA_championshipSession\t", File.ReadAllText(Path.Combine(game.DataPath, "PlayerPrefs.txt")));
                Assert.Contains("RA_timeTrial10_2", File.ReadAllText(Path.Combine(game.DataPath, "config_racing.sav")));

                string rally = game.Play(Lines(ToOptions(2)));
                Assert.Contains("getFloat, key: RA_musicVolume, value: 0.9", rally);
                // The cup key is the cup's name with the prefix, space included.
                Assert.Contains("getInt, key: RA_Very Hard, value: 0", rally);
                string f1 = game.Play(Lines(ToOptions(1)));
                // F1 reads its own prefix and gets the default of 1, not Rally's 0.9.
                Assert.Contains("getFloat, key: F1_musicVolume, value: 1", f1);
            }
        }

        // A SteamCloud file that does not parse: the game starts on a fresh profile and the next
        // save writes the file anew.
        [Fact]
        public void ASaveFileThatDoesNotParseGivesAFreshProfileAndIsRewritten()
        {
            using (Game game = new Game())
            {
                // The Game's data folder may not exist before its first start.
                Directory.CreateDirectory(game.DataPath);
                File.WriteAllText(Path.Combine(game.DataPath, "config_racing.sav"), "not a save");
                string first = game.Play(Lines(ToOptions(), new[] { "screen" }, Keys("X")));
                Assert.Contains("EndOfStreamException", first);
                // The exception from reading the file is logged, yet the options show the
                // fresh-profile values.
                Assert.Contains("Options/Resolution/Value: 1280x720", Game.After(first, "screen"));
                // X in the first run saved again. The clean second start shows the file now reads
                // back without an error.
                string next = game.Play("wait 50");
                Assert.DoesNotContain("[exception]", next);
                Assert.DoesNotContain("[error] [SteamLoad] File not found.", next);
            }
        }

        // In-process: a fresh SteamCloud profile in its own folder, with a bundle game's prefix.
        static void WithProfile(string prefix, Action test)
        {
            string old = Host.DataPath;
            // A new folder per call, so a profile never starts with files left by another test.
            Host.DataPath = Path.Combine(Path.GetTempPath(), "racing-tests-" + Guid.NewGuid().ToString("N"));
            // The static field is set with a null target.
            typeof(SaveManager).GetField("saveNamePrefix", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, prefix);
            GameObject cloud = new GameObject("SteamCloud");
            cloud.AddComponent<SteamCloud>();
            // The finally runs even when an assertion throws. The cloud object and the temporary
            // folder are removed, and the process gets the earlier Host.DataPath back.
            try
            {
                test();
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(cloud);
                SaveManager.ResetBundleOptions();
                if (Directory.Exists(Host.DataPath))
                    Directory.Delete(Host.DataPath, true);
                Host.DataPath = old;
            }
        }

        // GameMaster.CheckCup (the time trial's locks): the Easy cup is always open, another cup
        // once its key is saved (1), whatever its number.
        [Fact]
        public void TheTimeTrialOpensEachCupWhoseKeyIsSaved()
        {
            WithProfile("OR_", () =>
            {
                // Only Normal and Hard are saved: cup 2 opens and cup 3 stays locked. Cup 0 opens
                // without any key.
                SaveManager.SetInt("Normal", 1);
                SaveManager.SetInt("Hard", 1);
                Assert.True(GameMaster.Instance.CheckCup(0));
                Assert.True(GameMaster.Instance.CheckCup(2));
                Assert.False(GameMaster.Instance.CheckCup(3));
            });
        }

        // GameMaster saves the won Very Hard cup as "Very Hard"; GameManager reads the same key.
        [Fact]
        public void TheVeryHardCupSavedByGameMasterIsUnlockedForGameManager()
        {
            WithProfile("F1_", () =>
            {
                SaveManager.SetInt("Very Hard", 1);
                Assert.True(GameManager.Instance.CheckCup(Difficulty.VeryHard));
            });
        }

        // Manager_Language gives a key's text in the system's language, from the CSV of Resources.
        [Fact]
        public void LanguageTableTextsFollowTheSystemLanguage()
        {
            SystemLanguage old = Host.SystemLanguage;
            // The table is read for the language set here. The finally puts the old language back
            // for the other tests in the process.
            Host.SystemLanguage = SystemLanguage.Spanish;
            GameObject go = new GameObject("Manager_Language");
            try
            {
                Manager_Language language = go.AddComponent<Manager_Language>();
                language.fileName = "Languages";
                Assert.Equal("Flechas: elegir y cambiar - X: volver", language.GetTextByKey("TXT_OPTIONS_HINT"));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(go);
                Host.SystemLanguage = old;
            }
        }
    }
}
