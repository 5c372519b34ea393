// Stand-in for the Windows host of ConsoleGuessGame: the machine-wide registry of performance counter
// categories that `installutil ConsoleGuessGame.exe` fills. Mono keeps a custom category only inside
// the process that created it, and its PerformanceCounterInstaller creates nothing, so this host
// creates in its own process each category that ProviderInstaller declares, as Windows would hold
// it after installutil, and then starts the program with the same arguments.
using System.Diagnostics;
using System.Linq;

using FENREREL.ConsoleGuessGame;

namespace ConsoleGuessGameHost
{
    /// <summary>
    /// Start of ConsoleGuessGame under Mono.
    /// </summary>
    public static class Host
    {
        #region Main

        /// <summary>
        /// Creates the installer's counter categories, then runs the program.
        /// </summary>
        /// <param name="args">Command line parameters, handed on to the program.</param>
        public static void Main(string[] args)
        {
            foreach (PerformanceCounterInstaller installer in new ProviderInstaller().Installers.OfType<PerformanceCounterInstaller>())
            {
                PerformanceCounterCategory.Create(
                    installer.CategoryName, installer.CategoryHelp, installer.CategoryType, installer.Counters);
            }

            FENREREL.ConsoleGuessGame.Program.Main(args);
        }

        #endregion
    }
}
