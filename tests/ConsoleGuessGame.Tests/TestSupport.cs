using System;
using System.Diagnostics;
using System.IO;

namespace FENREREL.ConsoleGuessGame.Tests
{
    /// <summary>
    /// Helpers for running the program and reading its log.
    /// </summary>
    internal static class TestSupport
    {
        #region Properties

        /// <summary>
        /// Folder of the test assembly, the program and its log.
        /// </summary>
        internal static string BaseDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// The log file that App.config names.
        /// </summary>
        static string LogFile
        {
            get { return Path.Combine(BaseDirectory, "ConsoleGuessGame.log"); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Current length of the log, to read what is written after it.
        /// </summary>
        internal static long LogLength()
        {
            return File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
        }

        /// <summary>
        /// What was written to the log since the given length.
        /// </summary>
        internal static string LogSince(long start)
        {
            using (FileStream stream = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Seek(start, SeekOrigin.Begin);
                return new StreamReader(stream).ReadToEnd();
            }
        }

        /// <summary>
        /// Runs a program under mono in a process of its own and returns what it printed.
        /// </summary>
        internal static string RunChild(string exe, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        #endregion
    }
}
