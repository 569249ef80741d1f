using System;
using System.Diagnostics;
using System.IO;
using Xunit;
namespace Updater.Tests
{
    /// <summary>
    /// Each test runs Updater.exe under mono in a fresh folder beside the stand-in, copied under
    /// the launcher's and the game's names.
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp directory gives each test its own folder, so file checks
        /// never see leftovers from another test.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string gameLine = Constants.GAME_NAME + " started: " + Constants.GAME_ARGUMENT + Environment.NewLine;
        public UpdaterTests()
        {
            Directory.CreateDirectory(folder);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(bin, "Updater.exe"), InFolder("Updater.exe"));
            File.Copy(Path.Combine(bin, "StandIn.exe"), InFolder(Constants.LAUNCHER_NAME));
            File.Copy(Path.Combine(bin, "StandIn.exe"), InFolder(Constants.GAME_NAME));
        }
        public void Dispose()
        {
            Directory.Delete(folder, true);
        }
        private string InFolder(string name)
        {
            return Path.Combine(folder, name);
        }
        private string Run(params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "Updater.exe " + string.Join(" ", args));
            info.WorkingDirectory = folder;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            // Asks mono to map Windows-style path case and separators onto the file system.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(info))
            {
                return process.StandardOutput.ReadToEnd();
            }
        }
        [Fact]
        public void NoArgumentsOpensLauncherOnly()
        {
            Assert.Equal(Constants.LAUNCHER_NAME + " started: " + Environment.NewLine, Run());
            Assert.Equal(3, Directory.GetFiles(folder).Length);
        }
        [Fact]
        public void PairsReplaceTargetsThenStartGame()
        {
            File.WriteAllText(InFolder("a.new"), "one");
            File.WriteAllText(InFolder("a.txt"), "old");
            File.WriteAllText(InFolder("b.new"), "two");
            Assert.Equal(gameLine, Run("a.new", "a.txt", "b.new", "b.txt"));
            Assert.Equal("one", File.ReadAllText(InFolder("a.txt")));
            Assert.Equal("two", File.ReadAllText(InFolder("b.txt")));
            Assert.False(File.Exists(InFolder("a.new")) || File.Exists(InFolder("b.new")));
            Assert.False(File.Exists(InFolder("Updater_log.txt")));
        }
        [Fact]
        public void DebugLogsSkippedMissingInput()
        {
            File.WriteAllText(InFolder("b.new"), "two");
            Assert.Equal(gameLine, Run("a.new", "a.txt", "b.new", "b.txt", "debug"));
            string log = File.ReadAllText(InFolder("Updater_log.txt"));
            // "debug" is counted among the 5 arguments, and each argument is logged on its own
            // CRLF-ended line.
            Assert.Contains("5 arguments:\r\na.new\r\na.txt\r\nb.new\r\nb.txt\r\ndebug\r\n", log);
            Assert.Contains("a.new did NOT exist", log);
            Assert.Contains("Launching game", log);
            Assert.Equal("two", File.ReadAllText(InFolder("b.txt")));
        }
        [Fact]
        public void ErrorStopsRemainingPairsAndGame()
        {
            File.WriteAllText(InFolder("a.new"), "one");
            File.WriteAllText(InFolder("b.new"), "two");
            // The target's directory does not exist, so the first move fails and the empty output
            // shows the game never started.
            Assert.Equal("", Run("a.new", "missing/a.txt", "b.new", "b.txt", "debug"));
            Assert.Contains("Could not find a part of the path", File.ReadAllText(InFolder("Updater_log.txt")));
            Assert.True(File.Exists(InFolder("b.new")));
            Assert.False(File.Exists(InFolder("b.txt")));
        }
    }
}
