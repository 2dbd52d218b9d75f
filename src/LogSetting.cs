/*
 * Logging settings subclass that adds no members or behavior of its own.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace Core.Logging
{
    public class LogSetting: LoggingSettings
    {
        public LogSetting()
        {

        }
    }
}
