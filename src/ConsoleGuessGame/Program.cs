using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management.Instrumentation;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using FENREREL.ConsoleGuessGame.Properties;

namespace FENREREL.ConsoleGuessGame
{
    /// <summary>
    /// Console application for a number guessing game with WMI support.
    /// </summary>
    public static class Program
    {
        #region Internal Fields

        /// <summary>
        /// Logger to send log messages.
        /// </summary>
        internal static LogWriter Logger { get; private set; }
        /// <summary>
        /// Tracer to trace details with.
        /// </summary>
        internal static TraceManager Tracer { get; private set; }
        /// <summary>
        /// Game object, representing one round of guess game, which can be played.
        /// </summary>
        internal static GuessGame Game { get; private set; }

        #endregion


        #region Main

        /// <summary>
        /// Main entry point of the game.
        /// </summary>
        /// <param name="args">Command line parameters.</param>
        public static void Main(string[] args)
        {
            // Create the Log writer and Tracer classes with the standard constructors, it uses the
            // app.config file for loading the configuration for the Log writer
            try
            {
                // Log dereferences Logger without a null check, so the logger and tracer must
                // exist before any Log call or provider access.
                Logger = new LogWriterFactory().Create();
                Tracer = new TraceManager(Logger);
            }
            catch (Exception exc)
            {
                // Logging is unavailable here, so the failure can only be shown on the console.
                Console.WriteLine(Resources.LoggingInitFailedUIMessage, exc.Message);
                return;
            }
            // Check the command line parameters at first
            string msg;
            // Exactly one argument, the session name, is required. It becomes the WMI key and the
            // counter instance name.
            if (args == null || args.Length != 1)
            {
                msg = string.Format(
                    CultureInfo.InvariantCulture,
                    Resources.InvalidStartupParametersLogMessage,
                    args == null ? "null" : string.Join(",", args));
                Log(msg, FENREREL.ConsoleGuessGame.LogEventIds.InvalidStartupParams, TraceEventType.Critical);

                Console.WriteLine(Resources.ImproperParametersUIMessage);
                Console.WriteLine(Resources.ProgramUsageUIMessage, Process.GetCurrentProcess().ProcessName);

                return;
            }

            // Quit with error message, if the performance counters are not yet installed. (Install them first.)
            if (!PerformanceCounterCategory.Exists(FENREREL.ConsoleGuessGame.Counters.CategoryName))
            {
                // The game's writable counters need this category, so the check runs before
                // anything is published or created.
                Console.WriteLine(Resources.PerformanceCountersNotExistUIMessage);
                return;
            }

            GuessGameProvider guessGameProvider = null;
            // Create a WMI provider for the application
            try
            {
                // Published before Game exists, so provider queries return 0 until the game has
                // been created.
                guessGameProvider = new GuessGameProvider(args[0]);
                // If publishing throws, the failure is logged as critical and the program exits
                // before any game is created.
                InstrumentationManager.Publish(guessGameProvider);
                Log(Resources.ProviderCreatedLogMessage, FENREREL.ConsoleGuessGame.LogEventIds.ProviderCreated, TraceEventType.Verbose);
            }
            catch (Exception exc)
            {
                msg = string.Format(
                    CultureInfo.InvariantCulture,
                    Resources.ProviderNotCreatedLogMessage,
                    exc.Message);
                Log(msg, FENREREL.ConsoleGuessGame.LogEventIds.ProviderNotCreated, TraceEventType.Critical);

                Console.WriteLine(Resources.ProviderNotCreatedUIMessage, exc.Message);
                return;
            }

            // Create a game as part of the initialization
            try
            {
                // Counter access in the GuessGame constructor can throw. The provider stays
                // published but sees a null Game.
                Game = new GuessGame(args[0]);
            }
            catch (Exception exc)
            {
                msg = string.Format(
                    CultureInfo.InvariantCulture,
                    Resources.GameNotCreatedLogMessage,
                    exc.Message);
                Log(msg, LogEventIds.GameNotCreated, TraceEventType.Critical);

                Console.WriteLine(Resources.GameNotCreatedUIMessage, exc.Message);
                return;
            }

            // Log about the successful initialization
            Log(Resources.SuccessfullInitializationLogMessage, FENREREL.ConsoleGuessGame.LogEventIds.SuccessfullInitialization, TraceEventType.Information);

            // Main guessing loop
            while (true)
            {
                // Read in a string from the console
                Console.WriteLine(Resources.EnterNewGuessUIMessage);
                // At end of input ReadLine returns null. Parse then throws, and the catch below
                // reports it as an invalid number.
                string input = Console.ReadLine();

                Log(string.Format(
                        CultureInfo.InvariantCulture,
                        Resources.NewGuessLogMessage, input),
                        FENREREL.ConsoleGuessGame.LogEventIds.NewGuessReceived,
                        TraceEventType.Verbose);

                int guess = 0;
                // Unparsable or overflowing input throws here before Guess is called, so it is not
                // counted in either counter. Integers outside 0 to 100 reach Guess and are counted
                // as faulty.
                try
                {
                    // Try to parse the guess
                    guess = Int32.Parse(input, CultureInfo.CurrentCulture);
                    // Send it to the Game
                    switch (Game.Guess(guess))
                    {
                        case GuessResult.TooLow:
                            Console.WriteLine(Resources.TooLowUIMessage);
                            break;

                        case GuessResult.TooHigh:
                            Console.WriteLine(Resources.TooHighUIMessage);
                            break;

                        case GuessResult.Success:
                            Console.WriteLine(Resources.WinUIMessage);
                            // A win starts a new round at once, so WMI and the counters show 0
                            // right after a success.
                            Game.NewRound();
                            break;

                        case GuessResult.WrongInput:
                            Console.WriteLine(Resources.WrongInputUIMessage);
                            break;
                    }
                }
                catch (Exception)
                {
                    // Any exception from Guess or the counter updates also lands here and is
                    // reported as an invalid number.
                    msg = string.Format(
                        CultureInfo.InvariantCulture,
                        Resources.InvalidGuessLogMessage,
                        input);
                    Log(msg, FENREREL.ConsoleGuessGame.LogEventIds.InvalidGuess, TraceEventType.Warning);

                    Console.WriteLine(Resources.InvalidNumberUIMessage);
                }
            }
        }

        #endregion


        #region Internal Methods
        /// <summary>
        /// Log method that can be used when a custom category of Log is intended.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        /// <param name="category">Category/ source of this log message.</param>
        /// <param name="eventId">Identifier of the kind of event being logged.</param>
        /// <param name="severity">Classification/ severity of the event being logged.</param>
        internal static void Log(string message, string category, int eventId, TraceEventType severity)
        {
            // Check if logging is enabled
            if (Logger.IsLoggingEnabled())
            {
                // Write the message to the log
                Logger.Write(message, category, 0, eventId, severity);
            }
        }

        /// <summary>
        /// Simple Log method, which uses the default Program LogCategory as source for the log message.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        /// <param name="eventId">Identifier of the kind of event being logged.</param>
        /// <param name="severity">Classification/ severity of the event being logged.</param>
        internal static void Log(string message, int eventId, TraceEventType severity)
        {
            // Messages without an explicit category are filed under the Program category.
            Log(message, FENREREL.ConsoleGuessGame.LogCategories.Program, eventId, severity);
        }

        #endregion
    }
}
