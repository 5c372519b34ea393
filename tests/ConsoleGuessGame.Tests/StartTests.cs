using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

using FENREREL.ConsoleGuessGame.Properties;

using Xunit;

// Console and Program's statics belong to the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FENREREL.ConsoleGuessGame.Tests
{
    /// <summary>
    /// Starts of the program that end before the guessing loop.
    /// </summary>
    public class StartTests
    {
        #region Tests

        /// <summary>
        /// No argument, or two: the improper-parameters message, the usage line and a critical entry.
        /// </summary>
        [Fact]
        public void ImproperParametersShowUsageAndLogCritical()
        {
            // Both an empty argument list and two arguments count as improper parameters.
            foreach (string[] args in new[] { new string[0], new[] { "one", "two" } })
            {
                long logStart = TestSupport.LogLength();
                StringWriter output = new StringWriter();
                // The output is redirected again on each pass, so it holds only this run's text.
                // Main runs in this process here.
                Console.SetOut(output);

                FENREREL.ConsoleGuessGame.Program.Main(args);

                Assert.Contains(Resources.ImproperParametersUIMessage, output.ToString());
                Assert.Contains(
                    string.Format(CultureInfo.InvariantCulture, Resources.ProgramUsageUIMessage, Process.GetCurrentProcess().ProcessName),
                    output.ToString());
                Assert.Contains("| Critical | ConsoleGuessGame | 201 |", TestSupport.LogSince(logStart));
            }
        }

        /// <summary>
        /// One argument without the counter category: the install-first message.
        /// </summary>
        [Fact]
        public void MissingCounterCategoryAsksToInstallFirst()
        {
            // This runs in a child process because Mono keeps the category that the session
            // created only in this process, so the child has none.
            string output = TestSupport.RunChild(Path.Combine(TestSupport.BaseDirectory, "ConsoleGuessGame.exe"), "session");

            Assert.Equal(Resources.PerformanceCountersNotExistUIMessage, output.Trim());
        }

        /// <summary>
        /// No logging configuration: the logging-failed message.
        /// </summary>
        [Fact]
        public void MissingLoggingConfigurationShowsLoggingFailed()
        {
            // Only the executable and its libraries are copied, with no configuration file, so
            // there is no loggingConfiguration section.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string file in new[] { "ConsoleGuessGame.exe", "Microsoft.Practices.EnterpriseLibrary.Logging.dll", "System.Management.Instrumentation.dll" })
            {
                File.Copy(Path.Combine(TestSupport.BaseDirectory, file), Path.Combine(folder, file));
            }

            string output = TestSupport.RunChild(Path.Combine(folder, "ConsoleGuessGame.exe"), "session");
            // The folder is deleted before the assert, so it is removed even when the assert
            // fails.
            Directory.Delete(folder, true);

            // The placeholder is dropped and only the start of the output is compared. This holds
            // only while {0} ends the message.
            Assert.StartsWith(Resources.LoggingInitFailedUIMessage.Replace("{0}", string.Empty), output);
        }

        #endregion
    }
}
