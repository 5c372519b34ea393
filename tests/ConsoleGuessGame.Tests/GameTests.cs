using System.Collections.Generic;
using System.Configuration.Install;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

using FENREREL.ConsoleGuessGame.Properties;

using Xunit;

namespace FENREREL.ConsoleGuessGame.Tests
{
    /// <summary>
    /// The tests that share the one session that the host starts in this process.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameSession>
    {
    }

    /// <summary>
    /// A running session: playing, counters, WMI provider and the installer behind them.
    /// </summary>
    [Collection("Game")]
    public class GameTests
    {
        #region Fields

        /// <summary>
        /// The running session.
        /// </summary>
        readonly GameSession session;

        #endregion

        #region Constructor

        /// <summary>
        /// Takes the running session.
        /// </summary>
        public GameTests(GameSession session)
        {
            this.session = session;
        }

        #endregion

        #region Tests

        /// <summary>
        /// A round played to the win by halving the range: each answer fits the secret, and the next round starts at 0.
        /// </summary>
        [Fact]
        public void RoundIsPlayedToTheWinAndTheNextRoundStarts()
        {
            // Keyed by guess, so Add throws if the search ever repeats a guess, and the test
            // fails.
            Dictionary<int, string> answers = new Dictionary<int, string>();
            int low = 0, high = 100, guess;
            while (true)
            {
                // Halving 0..100 wins within seven guesses, since 2^7 = 128 > 101. For example, 50
                // is too low, so low becomes 51 and the next guess is (51 + 100) / 2 = 75.
                guess = (low + high) / 2;
                string answer = this.session.Send(guess.ToString());
                // On the win, guess holds the secret, which the check below relies on.
                if (answer.Contains(Resources.WinUIMessage))
                {
                    break;
                }

                answers.Add(guess, answer);
                if (answer.Contains(Resources.TooLowUIMessage))
                {
                    low = guess + 1;
                }
                else
                {
                    Assert.Contains(Resources.TooHighUIMessage, answer);
                    high = guess - 1;
                }
            }

            foreach (KeyValuePair<int, string> answer in answers)
            {
                // Every earlier guess below the secret must have been answered too low, and every
                // one above it too high.
                Assert.Contains(answer.Key < guess ? Resources.TooLowUIMessage : Resources.TooHighUIMessage, answer.Value);
            }
            // The win starts a new round, so both counts are back to 0.
            Assert.Equal(0, FENREREL.ConsoleGuessGame.Program.Game.TotalGuesses);
            Assert.Equal(0, FENREREL.ConsoleGuessGame.Program.Game.TotalFaultyGuesses);
        }

        /// <summary>
        /// An out-of-range guess is wrong input and faulty; a guess that is not a number is logged as a warning.
        /// </summary>
        [Fact]
        public void OutOfRangeAndNotANumberAreAnswered()
        {
            long logStart = TestSupport.LogLength();
            // The session is shared with the other tests, so counts are compared with their value
            // before this test rather than with fixed numbers.
            int faulty = FENREREL.ConsoleGuessGame.Program.Game.TotalFaultyGuesses;

            // 101 is one past the upper bound of 100.
            Assert.Contains(Resources.WrongInputUIMessage, this.session.Send("101"));
            Assert.Equal(faulty + 1, FENREREL.ConsoleGuessGame.Program.Game.TotalFaultyGuesses);
            Assert.Contains(Resources.InvalidNumberUIMessage, this.session.Send("ten"));
            // A guess that is not a number leaves the faulty count unchanged.
            Assert.Equal(faulty + 1, FENREREL.ConsoleGuessGame.Program.Game.TotalFaultyGuesses);
            // Matches the entry layout of LogWriter.Write: time | severity | category | event id |
            // message.
            Assert.Contains("| Warning | ConsoleGuessGame | 203 | ", TestSupport.LogSince(logStart));
        }

        /// <summary>
        /// The session's counters follow the game's counts.
        /// </summary>
        [Fact]
        public void CountersFollowTheGame()
        {
            // The instance name is the session name, and true opens the counter read-only.
            PerformanceCounter guesses = new PerformanceCounter(
                FENREREL.ConsoleGuessGame.Counters.CategoryName, "TotalGuesses", GameSession.Name, true);
            PerformanceCounter faultyGuesses = new PerformanceCounter(
                FENREREL.ConsoleGuessGame.Counters.CategoryName, "TotalFaultyGuesses", GameSession.Name, true);

            this.session.Send("-1");
            this.session.Send("100");

            Assert.Equal(FENREREL.ConsoleGuessGame.Program.Game.TotalGuesses, guesses.RawValue);
            Assert.Equal(FENREREL.ConsoleGuessGame.Program.Game.TotalFaultyGuesses, faultyGuesses.RawValue);
            Assert.NotEqual(0, guesses.RawValue);
            // NewRound resets the counters as well as the game's counts.
            FENREREL.ConsoleGuessGame.Program.Game.NewRound();
            Assert.Equal(0, guesses.RawValue);
            Assert.Equal(0, faultyGuesses.RawValue);
        }

        /// <summary>
        /// The WMI provider, called as WMI would, answers from the running game, starts a new round and traces.
        /// </summary>
        [Fact]
        public void ProviderAnswersFromTheGame()
        {
            // Makes the faulty count non-zero before the provider reads it.
            this.session.Send("-1");
            long logStart = TestSupport.LogLength();
            GuessGameProvider provider = new GuessGameProvider(GameSession.Name);

            Assert.Equal(FENREREL.ConsoleGuessGame.Program.Game.TotalGuesses, provider.TotalGuesses);
            Assert.Equal(FENREREL.ConsoleGuessGame.Program.Game.TotalFaultyGuesses, provider.TotalFaultyGuesses);
            Assert.NotEqual(0, provider.TotalFaultyGuesses);
            provider.NewRound();
            Assert.Equal(0, provider.TotalGuesses);
            Assert.Equal(0, provider.TotalFaultyGuesses);
            Assert.Contains("| Start | Tracing | ", TestSupport.LogSince(logStart));
            Assert.Contains("| Stop | Tracing | ", TestSupport.LogSince(logStart));
        }

        /// <summary>
        /// Without a game the provider answers 0 and logs that it could not reach the game.
        /// </summary>
        [Fact]
        public void ProviderWithoutGameAnswersZero()
        {
            // Game is a non-public static property, so it is reached by reflection and set to null
            // to stand for no running game.
            PropertyInfo game = typeof(FENREREL.ConsoleGuessGame.Program).GetProperty("Game", BindingFlags.Static | BindingFlags.NonPublic);
            object running = game.GetValue(null);
            long logStart = TestSupport.LogLength();
            game.SetValue(null, null);
            try
            {
                GuessGameProvider provider = new GuessGameProvider(GameSession.Name);
                Assert.Equal(0, provider.TotalGuesses);
                Assert.Equal(0, provider.TotalFaultyGuesses);
                provider.NewRound();
            }
            finally
            {
                // Restored in finally so that the other tests of the shared session keep their
                // game even when an assert here fails.
                game.SetValue(null, running);
            }

            Assert.Contains("| Error | GuessGameProvider | 204 | ", TestSupport.LogSince(logStart));
        }

        /// <summary>
        /// ProviderInstaller declares the multi-instance category with both counters.
        /// </summary>
        [Fact]
        public void InstallerDeclaresTheCounterCategory()
        {
            // Single throws unless there is exactly one counter installer.
            PerformanceCounterInstaller installer = new ProviderInstaller().Installers.OfType<PerformanceCounterInstaller>().Single();

            Assert.Equal(FENREREL.ConsoleGuessGame.Counters.CategoryName, installer.CategoryName);
            Assert.Equal(PerformanceCounterCategoryType.MultiInstance, installer.CategoryType);
            // The sequence comparison is ordered, so the counters must be declared in this order.
            Assert.Equal(
                new[] { "TotalGuesses", "TotalFaultyGuesses" },
                installer.Counters.Cast<CounterCreationData>().Select(counter => counter.CounterName));
        }

        /// <summary>
        /// 0 and 100 are in range; -1 and 101 are wrong input and count as faulty.
        /// </summary>
        [Fact]
        public void GuessRangeRules()
        {
            // A game of its own, so counts start at 0 and the shared session is not touched.
            GuessGame game = new GuessGame("Rules");

            Assert.NotEqual(GuessResult.WrongInput, game.Guess(0));
            Assert.NotEqual(GuessResult.WrongInput, game.Guess(100));
            Assert.Equal(0, game.TotalFaultyGuesses);
            Assert.Equal(GuessResult.WrongInput, game.Guess(-1));
            Assert.Equal(GuessResult.WrongInput, game.Guess(101));
            Assert.Equal(2, game.TotalFaultyGuesses);
            // Wrong input counts toward TotalGuesses as well: 2 in range plus 2 faulty gives 4.
            Assert.Equal(4, game.TotalGuesses);
        }

        #endregion
    }
}
