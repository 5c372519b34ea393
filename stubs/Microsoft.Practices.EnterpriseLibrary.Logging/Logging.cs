// Small working replacement for Enterprise Library Logging, which the package registry does not
// serve. It holds only the members that ConsoleGuessGame calls: a log writer built from the
// loggingConfiguration section of the program's App.config, writing to the file that it names,
// and a trace manager that marks the start and end of a traced block in the log.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>
    /// Creates log writers from the application's configuration file.
    /// </summary>
    public class LogWriterFactory
    {
        #region Methods

        /// <summary>
        /// Creates a log writer from the loggingConfiguration section of the application's configuration file.
        /// </summary>
        /// <returns>The configured log writer.</returns>
        public LogWriter Create()
        {
            NameValueCollection settings = ConfigurationManager.GetSection("loggingConfiguration") as NameValueCollection;
            if (settings == null || string.IsNullOrEmpty(settings["fileName"]))
            {
                throw new ConfigurationErrorsException(
                    "The configuration file has no loggingConfiguration section naming a fileName.");
            }

            return new LogWriter(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["fileName"]),
                bool.Parse(settings["enabled"]));
        }

        #endregion
    }

    /// <summary>
    /// Writes log entries to the log file.
    /// </summary>
    public class LogWriter
    {
        #region Fields

        /// <summary>
        /// Full path of the log file.
        /// </summary>
        readonly string fileName;
        /// <summary>
        /// Whether logging is switched on in the configuration.
        /// </summary>
        readonly bool enabled;
        /// <summary>
        /// Local member used to keep entries of several threads apart.
        /// </summary>
        readonly object lockObject = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a log writer for the given file.
        /// </summary>
        /// <param name="fileName">Full path of the log file.</param>
        /// <param name="enabled">Whether logging is switched on.</param>
        internal LogWriter(string fileName, bool enabled)
        {
            this.fileName = fileName;
            this.enabled = enabled;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Tells whether logging is switched on in the configuration.
        /// </summary>
        /// <returns>True when entries are written.</returns>
        public bool IsLoggingEnabled()
        {
            return this.enabled;
        }

        /// <summary>
        /// Appends one entry to the log file.
        /// </summary>
        /// <param name="message">Message of the entry.</param>
        /// <param name="category">Category of the entry.</param>
        /// <param name="priority">Priority of the entry.</param>
        /// <param name="eventId">Event id of the entry.</param>
        /// <param name="severity">Severity of the entry.</param>
        public void Write(string message, string category, int priority, int eventId, TraceEventType severity)
        {
            // The priority argument is ignored in this stub. Enterprise Library keeps it on the
            // log entry, where priority filters can act on it.
            string entry = string.Format(
                CultureInfo.InvariantCulture,
                "{0:yyyy-MM-dd HH:mm:ss.fff} | {1} | {2} | {3} | {4}{5}",
                DateTime.Now, severity, category, eventId, message, Environment.NewLine);

            lock (this.lockObject)
            {
                File.AppendAllText(this.fileName, entry);
            }
        }

        #endregion
    }

    /// <summary>
    /// Starts traces that write to a log writer.
    /// </summary>
    public class TraceManager
    {
        #region Fields

        /// <summary>
        /// Log writer that the traces write to.
        /// </summary>
        readonly LogWriter logWriter;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a trace manager writing to the given log writer.
        /// </summary>
        /// <param name="logWriter">Log writer that the traces write to.</param>
        public TraceManager(LogWriter logWriter)
        {
            this.logWriter = logWriter;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts a trace in the given category; disposing the returned tracer ends it.
        /// </summary>
        /// <param name="category">Category that the trace entries are written to.</param>
        /// <returns>The started trace.</returns>
        public Tracer StartTrace(string category)
        {
            return new Tracer(this.logWriter, category, new StackFrame(1).GetMethod().Name);
        }

        #endregion
    }

    /// <summary>
    /// One running trace: writes a start entry when created and an end entry when disposed.
    /// </summary>
    public class Tracer : IDisposable
    {
        #region Fields

        /// <summary>
        /// Log writer that the trace writes to.
        /// </summary>
        readonly LogWriter logWriter;
        /// <summary>
        /// Category of the trace entries.
        /// </summary>
        readonly string category;
        /// <summary>
        /// Name of the traced method.
        /// </summary>
        readonly string method;

        #endregion

        #region Constructor

        /// <summary>
        /// Starts a trace and writes its start entry.
        /// </summary>
        /// <param name="logWriter">Log writer that the trace writes to.</param>
        /// <param name="category">Category of the trace entries.</param>
        /// <param name="method">Name of the traced method.</param>
        internal Tracer(LogWriter logWriter, string category, string method)
        {
            this.logWriter = logWriter;
            this.category = category;
            this.method = method;
            this.Write("Start trace of " + this.method, TraceEventType.Start);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ends the trace and writes its end entry.
        /// </summary>
        public void Dispose()
        {
            // The end entry here carries no elapsed time, unlike the Enterprise Library tracer,
            // which reports how long the traced block ran.
            this.Write("End trace of " + this.method, TraceEventType.Stop);
        }

        /// <summary>
        /// Writes one trace entry, when logging is enabled.
        /// </summary>
        /// <param name="message">Message of the entry.</param>
        /// <param name="severity">Start or Stop.</param>
        void Write(string message, TraceEventType severity)
        {
            if (this.logWriter.IsLoggingEnabled())
            {
                this.logWriter.Write(message, this.category, 0, 1, severity);
            }
        }

        #endregion
    }
}
