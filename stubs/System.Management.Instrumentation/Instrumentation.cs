// Stand-in for the framework's System.Management.Instrumentation.dll, which talks to the Windows
// WMI service. The WMI service is not rebuilt: this holds only the members that ConsoleGuessGame
// calls. The other WMI attributes that the provider uses come from System.Core.
using System;
using System.Collections.Generic;
using System.Configuration.Install;

namespace System.Management.Instrumentation
{
    /// <summary>
    /// Adds a WMI qualifier, a name with a value, to the member or class that it marks.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class ManagementQualifierAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Creates the qualifier with the given name.
        /// </summary>
        /// <param name="name">Name of the qualifier.</param>
        public ManagementQualifierAttribute(string name)
        {
            this.Name = name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name of the qualifier.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Value of the qualifier.
        /// </summary>
        public object Value { get; set; }

        #endregion
    }

    /// <summary>
    /// Installer of the WMI schema of an assembly; with no WMI service here it has nothing to register.
    /// </summary>
    public class DefaultManagementInstaller : Installer
    {
    }

    /// <summary>
    /// Publishes provider instances to WMI.
    /// </summary>
    public static class InstrumentationManager
    {
        #region Fields

        /// <summary>
        /// The published instances, kept as the WMI service would keep them.
        /// </summary>
        static readonly List<object> published = new List<object>();

        #endregion

        #region Methods

        /// <summary>
        /// Makes the instance visible to WMI.
        /// </summary>
        /// <param name="value">Provider instance to publish.</param>
        public static void Publish(object value)
        {
            lock (published)
            {
                // Publish here only keeps the instance in a list. The framework's Publish
                // registers it with the WMI service.
                published.Add(value);
            }
        }

        #endregion
    }
}
