/*
 * Renders each semantic logging event as one JSON object, written directly to the given TextWriter
 * with no trailing line break. WriteEvent writes the header fields in a fixed order, inserts the
 * name/value pairs from FormatPayload, and then writes the activity and process fields. The
 * instance name comes from the constructor, and the environment name is read from application
 * settings on every call.
 */
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using Microsoft.Practices.EnterpriseLibrary.SemanticLogging;
using Microsoft.Practices.EnterpriseLibrary.SemanticLogging.Formatters;
using Microsoft.Practices.EnterpriseLibrary.SemanticLogging.Utility;

namespace Core.Logging.Events
{
    public class CustomEventFormatter : IEventTextFormatter
    {
        private string _instanceName;

        public CustomEventFormatter(string instanceName)
        {
            _instanceName = instanceName;
        }
        public void WriteEvent(EventEntry eventEntry, TextWriter writer)
        {
            writer.Write("{");
            // The Environment app setting must exist, because a missing key gives null and the
            // ToString call then throws; its value is concatenated as is, without JSON encoding.
            writer.Write("\"Environment\" : \"" + System.Configuration.ConfigurationManager.AppSettings["Environment"].ToString() + "\",", this._instanceName);
            writer.Write("\"InstanceName\" : \"{0}\",", this._instanceName);
            writer.Write("\"ProviderId\" : \"{0}\",", eventEntry.ProviderId);
            writer.Write("\"ProviderName\" : \"{0}\",", eventEntry.Schema.ProviderName);
            writer.Write("\"EventId\" : {0},", eventEntry.EventId);
            // Keywords are cast to long so the flags are written as a JSON number rather than an
            // enum name.
            writer.Write("\"EventKeywords\" : {0},", (long)eventEntry.Schema.Keywords);
            writer.Write("\"Level\" : \"{0}\",", eventEntry.Schema.Level);
            writer.Write("\"Opcode\" : \"{0}\",", eventEntry.Schema.Opcode);
            writer.Write("\"Task\" : \"{0}\",", eventEntry.Schema.Task);
            writer.Write("\"Timestamp\" : \"{0}\",", eventEntry.GetFormattedTimestamp("yyyy/M/dd"));
            // Uses seconds precision followed by a literal ".000Z", so the milliseconds always
            // appear as zero.
            writer.Write("\"@timestamp\" : \"{0:s}.000Z\",", eventEntry.Timestamp.UtcDateTime);
            writer.Write("\"Version\" : {0},", eventEntry.Schema.Version);
            // A null message becomes an empty string, and encoding escapes quotes and control
            // characters.
            writer.Write("\"FormattedMessage\" : \"{0}\",", JsonEncodedText.Encode(eventEntry.FormattedMessage ?? ""));
            // Each payload pair ends with a comma, and the ActivityId field written next relies on
            // that separator.
            writer.Write(FormatPayload(eventEntry));
            writer.Write("\"ActivityId\" : \"{0}\",", eventEntry.ActivityId);
            writer.Write("\"RelatedActivityId\" : \"{0}\",", eventEntry.RelatedActivityId);
            writer.Write("\"ProcessId\" : {0},", eventEntry.ProcessId);
            writer.Write("\"ThreadId\" : {0}", eventEntry.ThreadId);
            writer.Write("}");
        }

        // Formats the payload for the JSON output.
        private static string FormatPayload(EventEntry entry)
        {
            var schema = entry.Schema;

            var buffer = new StringBuilder();

            for (var i = 0; i < entry.Payload.Count; i++)
            {
                // Schema names and values are matched by index, and every value is quoted as a
                // string after interpolation, so 42 is written as "42"; the names are not escaped.
                buffer.Append(string.Format("\"{0}\" : \"{1}\",", schema.Payload[i], JsonEncodedText.Encode($"{entry.Payload[i]}")));
            }

            return buffer.ToString();
        }
    }
}
