using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace FENREREL.ConsoleGuessGame.Properties
{
    /// <summary>
    /// Strongly-typed resource class for looking up localized strings.
    /// </summary>
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("FENREREL.ConsoleGuessGame.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's UI culture for all resource lookups using this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string EnterNewGuessUIMessage
        {
            get { return ResourceManager.GetString("EnterNewGuessUIMessage", resourceCulture); }
        }

        internal static string GameNotCreatedLogMessage
        {
            get { return ResourceManager.GetString("GameNotCreatedLogMessage", resourceCulture); }
        }

        internal static string GameNotCreatedUIMessage
        {
            get { return ResourceManager.GetString("GameNotCreatedUIMessage", resourceCulture); }
        }

        internal static string ImproperParametersUIMessage
        {
            get { return ResourceManager.GetString("ImproperParametersUIMessage", resourceCulture); }
        }

        internal static string InvalidGuessLogMessage
        {
            get { return ResourceManager.GetString("InvalidGuessLogMessage", resourceCulture); }
        }

        internal static string InvalidNumberUIMessage
        {
            get { return ResourceManager.GetString("InvalidNumberUIMessage", resourceCulture); }
        }

        internal static string InvalidStartupParametersLogMessage
        {
            get { return ResourceManager.GetString("InvalidStartupParametersLogMessage", resourceCulture); }
        }

        internal static string LoggingInitFailedUIMessage
        {
            get { return ResourceManager.GetString("LoggingInitFailedUIMessage", resourceCulture); }
        }

        internal static string NewGuessLogMessage
        {
            get { return ResourceManager.GetString("NewGuessLogMessage", resourceCulture); }
        }

        internal static string PerformanceCountersNotExistUIMessage
        {
            get { return ResourceManager.GetString("PerformanceCountersNotExistUIMessage", resourceCulture); }
        }

        internal static string ProgramUsageUIMessage
        {
            get { return ResourceManager.GetString("ProgramUsageUIMessage", resourceCulture); }
        }

        internal static string ProviderConstructorLogMessage
        {
            get { return ResourceManager.GetString("ProviderConstructorLogMessage", resourceCulture); }
        }

        internal static string ProviderCouldNotAccessGameLogMessage
        {
            get { return ResourceManager.GetString("ProviderCouldNotAccessGameLogMessage", resourceCulture); }
        }

        internal static string ProviderCreatedLogMessage
        {
            get { return ResourceManager.GetString("ProviderCreatedLogMessage", resourceCulture); }
        }

        internal static string ProviderNotCreatedLogMessage
        {
            get { return ResourceManager.GetString("ProviderNotCreatedLogMessage", resourceCulture); }
        }

        internal static string ProviderNotCreatedUIMessage
        {
            get { return ResourceManager.GetString("ProviderNotCreatedUIMessage", resourceCulture); }
        }

        internal static string SuccessfullInitializationLogMessage
        {
            get { return ResourceManager.GetString("SuccessfullInitializationLogMessage", resourceCulture); }
        }

        internal static string TooHighUIMessage
        {
            get { return ResourceManager.GetString("TooHighUIMessage", resourceCulture); }
        }

        internal static string TooLowUIMessage
        {
            get { return ResourceManager.GetString("TooLowUIMessage", resourceCulture); }
        }

        internal static string WinUIMessage
        {
            get { return ResourceManager.GetString("WinUIMessage", resourceCulture); }
        }

        internal static string WrongInputUIMessage
        {
            get { return ResourceManager.GetString("WrongInputUIMessage", resourceCulture); }
        }
    }
}
