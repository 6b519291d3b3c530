// Runs the start (example/) as a player would: a fresh save folder, the given input lines on
// standard input, and the printed output back.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    public sealed class Game : IDisposable
    {
        /// <summary>
        /// Each Game gets a fresh folder, so tests running side by side never share saves. Every
        /// Play on one Game shares it, which is how a second Play sees the season saved by the
        /// first.
        /// </summary>
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "racing-tests-" + Guid.NewGuid().ToString("N"));

        // The scene to start at instead of the game selector (--scene), if any.
        public string Scene;

        static string Program
        {
            get
            {
                // Two folders up from the test binaries, the newest example.dll under any
                // configuration or framework folder is the one run.
                string bin = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", ".."));
                return Directory.GetFiles(Path.Combine(bin, "example"), "example.dll", SearchOption.AllDirectories)
                    .OrderByDescending(File.GetLastWriteTimeUtc).First();
            }
        }

        // Plays the lines and returns everything the program printed.
        public string Play(params string[] lines)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            start.ArgumentList.Add(Program);
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(DataPath);
            if (Scene != null)
            {
                start.ArgumentList.Add("--scene");
                start.ArgumentList.Add(Scene);
            }
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process p = Process.Start(start))
            {
                // A closing quit ends the program once the lines run out, and closing the stream
                // then marks the end of input.
                p.StandardInput.Write(string.Join("\n", lines) + "\nquit\n");
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                string errors = p.StandardError.ReadToEnd();
                p.WaitForExit();
                // Standard error comes after all of standard output, so its lines keep no place in
                // time among the printed ones.
                return output + errors;
            }
        }

        // The output from the line "> marker" on (the first one from index start).
        public static string After(string output, string marker, int start = 0)
        {
            // An absent marker gives an empty string, so an Assert.Contains on it fails instead of
            // throwing. The match is an ordinal prefix, so "key X" also matches a line such as ">
            // key X2".
            int i = output.IndexOf("> " + marker, start, StringComparison.Ordinal);
            return i < 0 ? "" : output.Substring(i);
        }

        public void Dispose()
        {
            // Nothing was written if Play never ran, so the folder may be missing.
            if (Directory.Exists(DataPath))
                Directory.Delete(DataPath, true);
        }
    }
}
