/*
 * Implements a custom Enterprise Library trace listener that saves the message of each logged
 * entry to a database through LogEntities, and appends text writes to a file beside the configured
 * rolling flat file. CoreLoggerData is its configuration element. It reads a database connection
 * name attribute, and when the logging block builds listeners it creates a CoreLogger that carries
 * that name. TraceData and Write run independently of each other, and only Write reads
 * configuration, which it reloads on every call.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using System;
using System.Data.Entity;
using System.Diagnostics;

namespace Core.Logging
{
    [ConfigurationElementType(typeof(CoreLoggerData))]
    public class CoreLogger : CustomTraceListener
    {
        /// <summary>
        /// Connection name or connection string passed to LogEntities; it is empty when the
        /// parameterless constructor is used.
        /// </summary>
        readonly string _dBConnectionName = String.Empty;

        public CoreLogger() : this(string.Empty) { }
        public CoreLogger(string dbconnName)
        {
            _dBConnectionName = dbconnName;
        }



        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            
            // Only LogEntry data is stored, and only its Message; any other data object is ignored
            // without error.
            if (data is LogEntry entry)
            {
                // Each event gets a new context, so every entry is saved in its own SaveChanges
                // call and no context is kept between calls.
                using (var db = new LogEntities(_dBConnectionName))
                {
                    db.Traces.Add(new Traces { Message = entry.Message });
                    db.SaveChanges();
                }
            }

        }

        public override void Write(string message)
        {
            // Configuration is read and a new LogWriter is built on every call; passing false lets
            // SetLogWriter replace an existing writer instead of throwing.
            var configurationSource = ConfigurationSourceFactory.Create();
            TraceListenerDataCollection traceListenerSettings = LoggingSettings.GetLoggingSettings(configurationSource)
                .TraceListeners;

            LogWriter logWriter = new LogWriterFactory(configurationSource).Create();
            Logger.SetLogWriter(logWriter, false);

            if (traceListenerSettings.Count == 0)
            {
                return;
            }

            // Only the first configured listener is examined; if it is not a rolling flat file
            // listener, the message is not written anywhere.
            TraceListenerData listener = traceListenerSettings.Get(0);
            // The target is the listener's file name with "_custom.log" added, so "trace.log"
            // becomes "trace.log_custom.log"; append mode creates the file if it is missing.
            if (listener is RollingFlatFileTraceListenerData rollingFileListener)
            {
                using System.IO.FileStream fs = System.IO.File.Open(rollingFileListener.FileName + "_custom.log", System.IO.FileMode.Append);
                // The bytes are the raw UTF-16 code units, two per char, with no byte order mark,
                // so "ab" becomes 4 bytes.
                byte[] info = new byte[message.Length * sizeof(char)];
                System.Buffer.BlockCopy(message.ToCharArray(), 0, info, 0, info.Length);
                fs.Write(info, 0, info.Length);
                fs.Close();
            }
        }


        public override void WriteLine(string message)
        {
            // Routes through Write, so the same file lookup applies and the newline is encoded
            // together with the message.
            Write(message + Environment.NewLine);
        }

        protected override void Dispose(bool disposing)
        {

            base.Dispose(disposing);
        }
    }


    [ResourceDisplayName(typeof(Microsoft.Practices.EnterpriseLibrary.Common.Properties.Resources), "CoreTraceListenerDataDisplayName")]
    [ResourceDescription(typeof(Microsoft.Practices.EnterpriseLibrary.Common.Properties.Resources), "CoreTraceListenerDataDescription")]
    public class CoreLoggerData : CustomTraceListenerData
    {
        internal const string DB_CONNECTION_NAME = "dbconnection_name";

        /// <summary>
        /// Each constructor records this element's own type as the listener data type.
        /// </summary>
        public CoreLoggerData(string listenerName, System.Diagnostics.TraceOptions traceOutputOptions)
            : base(listenerName, typeof(CoreLogger), "CoreTraceListenerData", traceOutputOptions)
        {
            this.ListenerDataType = this.GetType();
        }
        public CoreLoggerData(string listenerName)
            : base(listenerName, typeof(CoreLogger), "CoreTraceListenerData")
        {
            this.ListenerDataType = this.GetType();
        }
        public CoreLoggerData()
        {
            this.ListenerDataType = this.GetType();
        }

        [System.Configuration.ConfigurationProperty(DB_CONNECTION_NAME)]
        [ResourceDisplayName(typeof(Microsoft.Practices.EnterpriseLibrary.Common.Properties.Resources), "CoreTraceListenerDataDBDisplayName")]
        [ResourceDescription(typeof(Microsoft.Practices.EnterpriseLibrary.Common.Properties.Resources), "CoreTraceListenerDataDBDescription")]
        public string DBConnectionName
        {
            get { return (string)this[DB_CONNECTION_NAME]; }
            set { this[DB_CONNECTION_NAME] = value; }
        }
        protected override TraceListener CoreBuildTraceListener(LoggingSettings settings)
        {
            // Called when the logging block builds listeners from configuration; it hands the
            // configured connection name to the new listener.
            return new CoreLogger(this.DBConnectionName);
        }
    }
}
