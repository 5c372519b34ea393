/*
 * Exposes a running guessing session to WMI and installs the performance counters that the game
 * writes to. ProviderInstaller runs at install time and registers one multi-instance counter
 * category holding two counters. GuessGame opens an instance of them named after its session, and
 * Program refuses to start until the category exists. Program publishes GuessGameProvider under
 * the session name from the command line. Its probes read totals from the shared Program.Game, and
 * its task starts a new round there; each member runs inside a trace scope.
 */
using System.Management.Instrumentation;
using System.Diagnostics;
using System.ComponentModel;
using System.Configuration.Install;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using FENREREL.ConsoleGuessGame.Properties;

namespace FENREREL.ConsoleGuessGame
{
    /// <summary>
    /// Installer for the WMI provider.
    /// </summary>
    [RunInstaller(true)]
    public class ProviderInstaller : DefaultManagementInstaller
    {
        /// <summary>
        /// Adds the installer of the multi-instance performance counter category, an instance per session.
        /// </summary>
        public ProviderInstaller()
        {
            PerformanceCounterInstaller countersInstaller = new PerformanceCounterInstaller();
            countersInstaller.CategoryName = FENREREL.ConsoleGuessGame.Counters.CategoryName;
            countersInstaller.CategoryHelp = "Counters of the ConsoleGuessGame sessions.";
            // MultiInstance lets each session name hold its own counter values, so sessions
            // started as "alpha" and "beta" are counted separately.
            countersInstaller.CategoryType = PerformanceCounterCategoryType.MultiInstance;
            // These counter names must match the strings GuessGame passes to PerformanceCounter,
            // or the game and the installer refer to different counters.
            countersInstaller.Counters.Add(new CounterCreationData(
                "TotalGuesses", "Total number of guesses in the current round.", PerformanceCounterType.NumberOfItems32));
            countersInstaller.Counters.Add(new CounterCreationData(
                "TotalFaultyGuesses", "Total number of faulty guesses in the current round.", PerformanceCounterType.NumberOfItems32));
            this.Installers.Add(countersInstaller);
        }

    }

    /// <summary>
    /// WMI Provider class for ConsoleGuessGame.
    /// </summary>
    [ManagementEntity(Name = "FENREREL_GuessGame")]
    [ManagementQualifier(
         "Description",
         Value = "Provider for the GuessGame application.")]
    public class GuessGameProvider
    {
        /// <summary>
        /// Set only through the constructor, so the WMI key stays fixed for the provider's
        /// lifetime.
        /// </summary>
        string sessionName;

        /// <summary>
        /// The property that is the name of the instance, it is the SessionName of the current GuessGame.
        /// </summary>
        [ManagementKey]
        [ManagementQualifier(
        "Description",
        Value = "The key of the instance, the name of the current guess game session.")]
        public string SessionName
        {
            get
            {
                // The using block disposes the trace when the value is returned, so the trace
                // covers exactly this read.
                using (Tracer trace = Program.Tracer.StartTrace(FENREREL.ConsoleGuessGame.LogCategories.Tracing))
                {
                    return this.sessionName;
                }
            }
            private set { this.sessionName = value; }
        }

        /// <summary>
        /// A probe is exposed to WMI as a read-only property; each query reads the live value from
        /// the game.
        /// </summary>
        [ManagementProbe]
        [ManagementQualifier(
            "Description",
            Value = "Returns the total number of guesses in this round (which were integer numbers).")]
        public int TotalGuesses
        {
            get
            {
                using (Tracer trace = Program.Tracer.StartTrace(FENREREL.ConsoleGuessGame.LogCategories.Tracing))
                {
                    // Program publishes the provider before it creates the game, so a query
                    // arriving in that window finds Game null.
                    if (Program.Game != null)
                    {
                        return Program.Game.TotalGuesses;
                    }
                    else
                    {
                        Program.Log(Resources.ProviderCouldNotAccessGameLogMessage,
                            FENREREL.ConsoleGuessGame.LogCategories.Provider,
                            FENREREL.ConsoleGuessGame.LogEventIds.ProviderCouldNotAccessGame,
                            TraceEventType.Error);
                        // Zero is returned when no game exists, so a caller cannot tell this case
                        // from a round with no guesses yet.
                        return 0;
                    }
                }
            }
        }

        [ManagementProbe]
        [ManagementQualifier(
            "Description",
            Value = "Returns the total number of guesses in this round, which were integer numbers, but were not in the accepted range.")]
        public int TotalFaultyGuesses
        {
            get
            {
                using (Tracer trace = Program.Tracer.StartTrace(FENREREL.ConsoleGuessGame.LogCategories.Tracing))
                {
                    if (Program.Game != null)
                    {
                        return Program.Game.TotalFaultyGuesses;
                    }
                    else
                    {
                        Program.Log(Resources.ProviderCouldNotAccessGameLogMessage,
                            FENREREL.ConsoleGuessGame.LogCategories.Provider,
                            FENREREL.ConsoleGuessGame.LogEventIds.ProviderCouldNotAccessGame,
                            TraceEventType.Error);
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// Exposed as a WMI method that resets the same game the console is playing, so the console
        /// player's secret number changes mid-round.
        /// </summary>
        [ManagementTask]
        [ManagementQualifier(
            "Description",
            Value = "Starts a new round of the game by chosing a new number and resetting the counters."
        )]
        public void NewRound()
        {
            using (Tracer trace = Program.Tracer.StartTrace(FENREREL.ConsoleGuessGame.LogCategories.Tracing))
            {
                if (Program.Game == null)
                {
                    Program.Log(Resources.ProviderCouldNotAccessGameLogMessage,
                        FENREREL.ConsoleGuessGame.LogCategories.Provider,
                        FENREREL.ConsoleGuessGame.LogEventIds.ProviderCouldNotAccessGame,
                        TraceEventType.Error);
                    return;
                }

                Program.Game.NewRound();
            }
        }

        /// <summary>
        /// ManagementName binds this parameter to the SessionName key. Program passes args[0], the
        /// same name used for the game's counter instance.
        /// </summary>
        public GuessGameProvider([ManagementName("SessionName")] string sessionName)
        {
            Program.Log(Resources.ProviderConstructorLogMessage,
                FENREREL.ConsoleGuessGame.LogCategories.Provider,
                FENREREL.ConsoleGuessGame.LogEventIds.ProviderConstructorCalled,
                TraceEventType.Verbose);
            this.SessionName = sessionName;
        }
        
    }
}
