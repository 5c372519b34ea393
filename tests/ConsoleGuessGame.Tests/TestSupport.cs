using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;

using Xunit;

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
            // With no log yet this gives 0, so a later LogSince reads from the beginning.
            return File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
        }

        /// <summary>
        /// What was written to the log since the given length.
        /// </summary>
        internal static string LogSince(long start)
        {
            // FileMode.Open throws if the log was never written. ReadWrite sharing lets this read
            // run while the writer still has the file open for appending.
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
            // The path is quoted so it may contain spaces. The arguments are passed on unquoted.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                // All output is read before WaitForExit, so a full output pipe cannot block the
                // child while this process waits for it.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        #endregion
    }

    /// <summary>
    /// One game session started through the host, with Console's input fed line by line and never closed.
    /// </summary>
    public sealed class GameSession : TextReader
    {
        #region Fields

        /// <summary>
        /// Name of the session.
        /// </summary>
        internal const string Name = "TestSession";
        /// <summary>
        /// Lines waiting to be read by the game.
        /// </summary>
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        /// <summary>
        /// Released each time the game waits for a line, after it has answered the last one.
        /// </summary>
        readonly SemaphoreSlim waiting = new SemaphoreSlim(0);
        /// <summary>
        /// Everything the game printed.
        /// </summary>
        readonly StringWriter output = new StringWriter();

        #endregion

        #region Constructor

        /// <summary>
        /// Starts the host with the session name and waits for the first prompt.
        /// </summary>
        public GameSession()
        {
            // The game's ReadLine calls come here and block until Send supplies a line.
            Console.SetIn(this);
            Console.SetOut(this.output);
            // A background thread, so the game loop, which never ends, does not keep the test
            // process alive.
            Thread game = new Thread(() => ConsoleGuessGameHost.Host.Main(new[] { Name }));
            game.IsBackground = true;
            game.Start();
            // Waits for the first prompt. On a timeout the failure message shows what was printed
            // so far.
            Assert.True(this.waiting.Wait(TimeSpan.FromSeconds(30)), this.output.ToString());
        }

        #endregion

        #region Methods

        /// <summary>
        /// Enters one line and returns what the game printed until it asked for the next one.
        /// </summary>
        internal string Send(string line)
        {
            // Set again because StartTests replaces Console.Out with writers of its own.
            Console.SetOut(this.output);
            // The offset lets only this line's answer be returned.
            int start = this.output.GetStringBuilder().Length;
            this.lines.Add(line);
            Assert.True(this.waiting.Wait(TimeSpan.FromSeconds(30)), "no answer to " + line);
            return this.output.ToString().Substring(start);
        }

        /// <summary>
        /// Gives the game its next line, waiting until there is one.
        /// </summary>
        public override string ReadLine()
        {
            // Releasing before Take tells Send that the previous answer is fully printed. Lines
            // are never completed, so Take waits rather than ending input.
            this.waiting.Release();
            return this.lines.Take();
        }

        #endregion
    }
}
