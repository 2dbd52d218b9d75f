/*
 * Runs Traces.sql through LogEntities to set up the SQLite tables. It then builds the listener at
 * index 1 of the configured listeners. For each argument, the event is printed to the console as
 * JSON, and the message goes to that listener both as a line and as a LogEntry. Event builds the
 * EventEntry, with the message as the formatted text and as the only payload item.
 */
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using Core.Logging.Events;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.SemanticLogging;
using Microsoft.Practices.EnterpriseLibrary.SemanticLogging.Utility;

namespace Core.Logging.Tests
{
    public static class Example
    {
        public static void Main(string[] args)
        {
            // This registration must come before LogEntities is created, since .NET Core starts
            // with no provider factories registered.
            DbProviderFactories.RegisterFactory("System.Data.SQLite", SQLiteFactory.Instance);
            using var db = new LogEntities("LogEntities");
            db.Database.ExecuteSqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Traces.sql")));
            var settings = LoggingSettings.GetLoggingSettings(ConfigurationSourceFactory.Create());
            var listener = settings.TraceListeners.Get(1).BuildTraceListener(settings);
            foreach (var message in args)
            {
                new CustomEventFormatter("Example").WriteEvent(Event(message), Console.Out);
                Console.WriteLine();
                listener.WriteLine(message);
                listener.TraceData(null, "Example", TraceEventType.Information, 1, new LogEntry { Message = message });
            }
        }

        public static EventEntry Event(string message) => new(Guid.NewGuid(), 1, message, [message], DateTimeOffset.Now, Guid.Empty, Guid.Empty,
            new EventSchema("Example", EventKeywords.None, EventLevel.Informational, EventOpcode.Info, EventTask.None, 0, ["message"]),
            Environment.ProcessId, Environment.CurrentManagedThreadId);
    }
}
