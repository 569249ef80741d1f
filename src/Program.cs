/*
 * With no arguments it starts the launcher. Otherwise it reads the arguments as pairs of relative
 * paths, moves each first file over the second under the working directory, then starts the game
 * with its fixed argument. Main fills the shared static fields (arguments, rootFolder ending in a
 * backslash, and the debugOutput buffer) that OnUpdateFiles and TryDeleteFile use. The collected
 * trace is handed to ExceptionLogger at the end.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
namespace Updater
{
    internal static class Program
    {
        public static bool Debug = false;
        public static void Main(string[] args)
        {
            debugOutput = new StringBuilder();
            rootFolder = Directory.GetCurrentDirectory() + "\\";
            debugOutput.Append(args.Length.ToString() + " arguments:\r\n");
            foreach (string argument in args)
            {
                debugOutput.Append(argument + "\r\n");
            }
            debugOutput.Append("\r\n");
            arguments = args;
            // An odd count makes the last argument a flag outside the pairs, and debug mode is on
            // only if it equals "debug" exactly. For example, "a b debug" gives one pair with
            // debug on.
            if (arguments.Length % 2 != 0)
            {
                    Debug = arguments[arguments.Length - 1].Equals("debug");
            }
            // A lone "debug" has length 1, so it takes the update path with zero pairs and simply
            // starts the game.
            if (arguments.Length == 0)
            {
                debugOutput.Append("Opening launcher\r\n");
                ExceptionLogger.Log(debugOutput.ToString());
                Process.Start(Constants.LAUNCHER_NAME);
                return;
            }
            debugOutput.Append("Updating files\r\n");
            Program.OnUpdateFiles();
        }
        private static void OnUpdateFiles()
        {
            debugOutput.Append("Start moving\r\n");
            try
            {
                int argumentIndex = 0;
                // Integer division drops the trailing flag, so five arguments give two pairs, at
                // indices 0-1 and 2-3.
                int pairCount = arguments.Length / 2;
                for (int i = 0; i < pairCount; i++)
                {
                    debugOutput.Append(string.Format("Moving set {0}\r\n", i));
                    // The paths are joined by plain concatenation, so each argument is read as
                    // relative to the working directory.
                    string inputFile = rootFolder + arguments[argumentIndex];
                    string outputFile = rootFolder + arguments[argumentIndex + 1];
                    argumentIndex += 2;
                    debugOutput.Append("Input: " + inputFile + "\r\n");
                    debugOutput.Append("Output: " + outputFile + "\r\n");
                    if (File.Exists(inputFile))
                    {
                        // File.Move throws if the target exists, so the old target is removed
                        // first, and a missing target is only logged.
                        if (File.Exists(outputFile))
                        {
                            debugOutput.Append("File to be deleted exists\r\n");
                            Program.TryDeleteFile(outputFile);
                            debugOutput.Append("File was deleted\r\n");
                        }
                        else
                        {
                            debugOutput.Append(outputFile + " should have been deleted, but it does not exist\r\n");
                        }
                        debugOutput.Append("Input file exists\r\n");
                        File.Move(inputFile, outputFile);
                        debugOutput.Append("Input file " + inputFile + " was moved to output file " + outputFile + "\r\n");
                    }
                    else
                    {
                        debugOutput.Append("Input file " + inputFile + " did NOT exist???\r\n");
                    }
                }
                debugOutput.Append("Launching game\r\n");
                // An exception from any move skips this launch and goes to the catch, which still
                // writes the trace.
                Process.Start(Constants.GAME_NAME, Constants.GAME_ARGUMENT);
                ExceptionLogger.Log(debugOutput.ToString());
            }
            catch (Exception ex)
            {
                debugOutput.Append(ex.Message + "\r\n");
                debugOutput.Append(ex?.ToString() + "\r\n");
                ExceptionLogger.Log(debugOutput.ToString());
            }
        }
        /// <summary>
        /// Tries up to 5 times, one second apart, retrying on UnauthorizedAccessException or on an
        /// IOException from a file still open by another process. If
        /// every try fails it returns quietly, and the following File.Move then throws.
        /// </summary>
        private static void TryDeleteFile(string file)
        {
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    File.Delete(file);
                    // File.Delete does not throw for a missing file, so a target that has vanished
                    // also ends the retries.
                    break;
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
                {
                    debugOutput.Append("File was locked. Wait a second\r\n");
                    Thread.Sleep(1000);
                }
            }
        }
        /// <summary>
        /// These are set in Main and read by the other methods, which rely on Main having run
        /// first.
        /// </summary>
        private static string[] arguments;
        private static StringBuilder debugOutput;
        private static string rootFolder;
    }
}
