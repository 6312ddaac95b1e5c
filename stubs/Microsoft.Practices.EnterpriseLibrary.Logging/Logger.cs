// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging (not served by any registry):
// hands each entry on to log4net, the category as the logger name.
using log4net;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        private const string DefaultCategory = "General";

        public static void Write(LogEntry log)
        {
            Write(log.Message, DefaultCategory);
        }

        public static void Write(object message, string category)
        {
            LogManager.GetLogger(category).Info(message);
        }
    }
}
