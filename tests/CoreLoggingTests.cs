/*
 * Checks three paths: running Example with a new message leaves it as the newest row of Traces,
 * CoreLogger's Write and WriteLine calls append to trace.log_custom.log as UTF-16 text, and
 * CustomEventFormatter emits JSON with the environment, instance name, event id, a UTC timestamp
 * and the message. The file test deletes the log first so text from earlier runs does not end up
 * in the result.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using Core.Logging.Events;
using Xunit;

namespace Core.Logging.Tests
{
    public class CoreLoggingTests
    {
        [SkippableFact]
        public void TraceDataStoresTheEntry()
        {
            Skip.IfNot(RuntimeInformation.ProcessArchitecture == Architecture.X64, "SQLite runs on x64 only");
            // A new GUID tells this run's row apart from rows left by earlier runs.
            var message = Guid.NewGuid().ToString();
            Example.Main([message]);
            using var db = new LogEntities("LogEntities");
            Assert.Equal(message, db.Traces.OrderByDescending(t => t.Id).First().Message);
        }

        [Fact]
        public void WriteAppendsToTheCustomLog()
        {
            File.Delete("trace.log_custom.log");
            var logger = new CoreLogger();
            logger.Write("a");
            logger.Write("b");
            logger.WriteLine("c");
            Assert.Equal("abc" + Environment.NewLine, File.ReadAllText("trace.log_custom.log", Encoding.Unicode));
        }

        [Fact]
        public void FormatterWritesJson()
        {
            var writer = new StringWriter();
            new CustomEventFormatter("Instance").WriteEvent(Example.Event("\"\\\n") with { Timestamp = DateTimeOffset.Parse("2000-01-01T02:00+02:00") }, writer);
            var json = JsonDocument.Parse(writer.ToString()).RootElement;
            Assert.Equal("Development", json.GetProperty("Environment").GetString());
            Assert.Equal("Instance", json.GetProperty("InstanceName").GetString());
            Assert.Equal(1, json.GetProperty("EventId").GetInt32());
            // 02:00 at +02:00 is 00:00 in UTC, so the expected text shows the offset converted
            // away, with milliseconds and a Z.
            Assert.Equal("2000-01-01T00:00:00.000Z", json.GetProperty("@timestamp").GetString());
            Assert.Equal("\"\\\n", json.GetProperty("message").GetString());
        }
    }
}
