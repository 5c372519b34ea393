using System;
using System.Diagnostics;
using System.Management.Instrumentation;

namespace FENREREL.ConsoleGuessGame
{
    /// <summary>
    /// Struct for storing the Log EventIds used by the logging service.
    /// </summary>
    internal struct LogEventIds
    {
        #region Internal Fields

        /// <summary>
        /// Constant for logging about successful initialization.
        /// </summary>
        internal const int SuccessfullInitialization = 101;
        /// <summary>
        /// Constant for logging about a new guess received by the server.
        /// </summary>
        internal const int NewGuessReceived = 102;
        /// <summary>
        /// Constant for logging about the successful creation of the provider.
        /// </summary>
        internal const int ProviderCreated = 103;
        /// <summary>
        /// Constant for logging about the constructor of the provider being called.
        /// </summary>
        internal const int ProviderConstructorCalled = 104;

        /// <summary>
        /// Constant for logging about invalid startup parameters.
        /// </summary>
        internal const int InvalidStartupParams = 201;
        /// <summary>
        /// Constant for logging about the provider not being created.
        /// </summary>
        internal const int ProviderNotCreated = 202;
        /// <summary>
        /// Constant for logging about an invalid guess was received by the server.
        /// </summary>
        internal const int InvalidGuess = 203;
        /// <summary>
        /// Constant for logging about the provider not being able to access the game instance. 
        /// </summary>
        internal const int ProviderCouldNotAccessGame = 204;
        /// <summary>
        /// Constant for logging about the failed creation of a game instance.
        /// </summary>
        internal const int GameNotCreated = 205;

        #endregion
    }

    /// <summary>
    /// Struct for storing the Log categories used by the logging service.
    /// </summary>
    internal struct LogCategories
    {
        #region Internal Fields

        /// <summary>
        /// Log category of the main server program.
        /// </summary>
        internal const string Program = "ConsoleGuessGame";
        /// <summary>
        /// Log category of the provider class.
        /// </summary>
        internal const string Provider = "GuessGameProvider";
        /// <summary>
        /// Log category of the tracing service.
        /// </summary>
        internal const string Tracing = "Tracing";

        #endregion
    }

    /// <summary>
    /// Struct for storing the names of the performance counters used by the application.
    /// </summary>
    internal struct Counters
    {
        #region Internal Fields

        /// <summary>
        /// Name of the category of the performance counters of this application.
        /// </summary>
        internal const string CategoryName = "ConsoleGuessGame";

        #endregion
    }

    /// <summary>
    /// Possible outcomes of a guess.
    /// </summary>
    public enum GuessResult
    {
        TooLow = 0,
        TooHigh = 1,
        Success = 2,
        WrongInput = 3
    }

    /// <summary>
    /// Class that abstracts one guessing game session.
    /// </summary>
    internal class GuessGame
    {
        #region Properties

        /// <summary>
        /// Name of the current session.
        /// </summary>
        public string SessionName { get; private set; }
        /// <summary>
        /// Total number of guesses in the current round.
        /// </summary>
        public int TotalGuesses { get; private set; }
        /// <summary>
        /// Total number of faulty guesses in the current round.
        /// </summary>
        public int TotalFaultyGuesses { get; private set; }
        #endregion


        #region Fields

        /// <summary>
        /// Number to be guessed in the current round.
        /// </summary>
        int secretNumber;
        /// <summary>
        /// Random object to generate a new random number at the beginning of each round.
        /// </summary>
        Random random = new Random();
        /// <summary>
        /// Performance counter for the total number of guesses.
        /// </summary>
        PerformanceCounter totalGuessesCounter;
        /// <summary>
        /// Performance counter for the total number of faulty guesses.
        /// </summary>
        PerformanceCounter totalFaultyGuessesCounter;

        /// <summary>
        /// Local member used to lock other threads out of the critical section.
        /// </summary>
        object lockObject = new object();
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor starting a new game with a given name for the session.
        /// </summary>
        /// <param name="sessionName">Name for this session.</param>
        public GuessGame(string sessionName)
        {
            // SessionName must be set first, because the counters below use it as their instance
            // name.
            this.SessionName = sessionName;

            // Writable counter instances named after the session. The category and the counter
            // names "TotalGuesses" and "TotalFaultyGuesses" must match the ones ProviderInstaller
            // creates. The category must be multi-instance, or an instance name cannot be given.
            this.totalGuessesCounter = new PerformanceCounter(
                FENREREL.ConsoleGuessGame.Counters.CategoryName, "TotalGuesses", this.SessionName, false);
            this.totalFaultyGuessesCounter = new PerformanceCounter(
                FENREREL.ConsoleGuessGame.Counters.CategoryName, "TotalFaultyGuesses", this.SessionName, false);

            // Picks the first secret number and zeroes both counter instances, so a session name
            // used before starts again from 0.
            this.NewRound();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Method to start a new round of the game: sets new secret number and resets counters.
        /// </summary>
        public void NewRound()
        {
            // lock all other threads to enter the critical section
            lock (lockObject)
            {
                // NewRound runs from the console loop after a win and from the WMI NewRound task,
                // hence the lock. Next(100) yields 0 to 99, so a guess of 100 is always TooHigh.
                this.secretNumber = this.random.Next(100);
                this.TotalGuesses = 0;
                this.TotalFaultyGuesses = 0;

                // Keeps the counter instances in step with the properties, which were just zeroed.
                totalGuessesCounter.RawValue = 0;
                totalFaultyGuessesCounter.RawValue = 0;
            }
        }

        /// <summary>
        /// Makes a guess in the game session.
        /// </summary>
        /// <param name="guess">User generated guess.</param>
        public GuessResult Guess(int guess)
        {
            // Every in-range path below overwrites this, so WrongInput is returned only for
            // out-of-range guesses.
            GuessResult result = ConsoleGuessGame.GuessResult.WrongInput;

            // Every call counts, including out-of-range ones, so TotalFaultyGuesses never exceeds
            // TotalGuesses. Only integers get here, because Program handles unparsable input
            // without calling Guess.
            this.TotalGuesses++;
            this.totalGuessesCounter.Increment();

            // The accepted range is 0 to 100 inclusive. For example, -1 and 101 are faulty, while
            // 0 and 100 are not.
            if (guess < 0 || guess > 100)
            {
                this.TotalFaultyGuesses++;
                this.totalFaultyGuessesCounter.Increment();

                result = ConsoleGuessGame.GuessResult.WrongInput;
            }
            else
            {
                // Exactly one of these three comparisons holds for any in-range guess.
                if (guess < this.secretNumber) result = ConsoleGuessGame.GuessResult.TooLow;
                if (guess > this.secretNumber) result = ConsoleGuessGame.GuessResult.TooHigh;
                if (guess == this.secretNumber) result = ConsoleGuessGame.GuessResult.Success;
            }

            return result;
        }
        #endregion

    }
}
