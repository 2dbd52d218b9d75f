// Stand-in for Enterprise Library 6 and Semantic Logging 2, which NuGet lacks: the members Core.Logging calls.
#pragma warning disable CS9113
using System.Configuration;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.SemanticLogging.Utility;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Properties
{
    public class Resources;
}

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class ConfigurationElementTypeAttribute(Type configurationType) : Attribute;

    public class ResourceDisplayNameAttribute(Type resourceType, string resourceName) : Attribute;

    public class ResourceDescriptionAttribute(Type resourceType, string resourceName) : Attribute;

    public class SystemConfigurationSource
    {
        public object GetSection(string sectionName) => ConfigurationManager.GetSection(sectionName);
    }

    public static class ConfigurationSourceFactory
    {
        public static SystemConfigurationSource Create() => new();
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public string Message { get; set; }
    }

    public class LogWriter;

    public class LogWriterFactory(SystemConfigurationSource configurationSource)
    {
        /// <summary>
        /// The configuration source is ignored and the writer is empty, while the library's factory
        /// builds its writer, with its listeners, from that source's logging settings.
        /// </summary>
        public LogWriter Create() => new();
    }

    public static class Logger
    {
        static LogWriter writer;

        public static void SetLogWriter(LogWriter logWriter, bool throwIfSet = true)
        {
            if (writer != null && throwIfSet) throw new InvalidOperationException();
            writer = logWriter;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    public abstract class CustomTraceListener : TraceListener;
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    public class LoggingSettings : ConfigurationSection
    {
        [ConfigurationProperty("listeners")]
        public TraceListenerDataCollection TraceListeners => (TraceListenerDataCollection)this["listeners"];

        public static LoggingSettings GetLoggingSettings(SystemConfigurationSource configurationSource) => (LoggingSettings)configurationSource.GetSection("loggingConfiguration");
    }

    // Each <add> is read as the class that its listenerDataType names.
    public class TraceListenerDataCollection : ConfigurationElementCollection
    {
        public TraceListenerData Get(int index) => (TraceListenerData)BaseGet(index);

        protected override ConfigurationElement CreateNewElement() => new TraceListenerData();

        protected override object GetElementKey(ConfigurationElement element) => ((TraceListenerData)element).Name;

        protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
        {
            if (elementName != "add") return false;
            var data = (TraceListenerData)Activator.CreateInstance(Type.GetType(reader.GetAttribute("listenerDataType"), true));
            data.Deserialize(reader);
            BaseAdd(data);
            return true;
        }
    }

    public class TraceListenerData : ConfigurationElement
    {
        [ConfigurationProperty("name")]
        public string Name { get => (string)this["name"]; set => this["name"] = value; }

        public Type ListenerDataType { get; set; }

        public TraceListener BuildTraceListener(LoggingSettings settings) => CoreBuildTraceListener(settings);

        /// <summary>
        /// No data class in this stub overrides this, so building their listeners throws, while the
        /// library's custom and rolling flat file data build real listeners.
        /// </summary>
        protected virtual TraceListener CoreBuildTraceListener(LoggingSettings settings) => throw new NotSupportedException();

        internal void Deserialize(XmlReader reader) => DeserializeElement(reader, false);

        protected override bool OnDeserializeUnrecognizedAttribute(string name, string value) => true;
    }

    public class CustomTraceListenerData : TraceListenerData
    {
        public CustomTraceListenerData() { }

        /// <summary>
        /// Only the name is kept; the type, init data and trace options, which the library stores,
        /// are dropped.
        /// </summary>
        public CustomTraceListenerData(string name, Type type, string initData, TraceOptions traceOutputOptions = TraceOptions.None) => Name = name;
    }

    public class RollingFlatFileTraceListenerData : TraceListenerData
    {
        [ConfigurationProperty("fileName")]
        public string FileName { get => (string)this["fileName"]; set => this["fileName"] = value; }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.SemanticLogging
{
    public record EventEntry(Guid ProviderId, int EventId, string FormattedMessage, IReadOnlyList<object> Payload, DateTimeOffset Timestamp,
        Guid ActivityId, Guid RelatedActivityId, EventSchema Schema, int ProcessId, int ThreadId)
    {
        public string GetFormattedTimestamp(string format) => Timestamp.ToString(format, CultureInfo.InvariantCulture);
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.SemanticLogging.Utility
{
    public record EventSchema(string ProviderName, EventKeywords Keywords, EventLevel Level, EventOpcode Opcode, EventTask Task, int Version, string[] Payload);
}

namespace Microsoft.Practices.EnterpriseLibrary.SemanticLogging.Formatters
{
    public interface IEventTextFormatter
    {
        void WriteEvent(EventEntry eventEntry, TextWriter writer);
    }
}
