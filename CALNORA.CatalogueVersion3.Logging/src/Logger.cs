/*
 * Wraps the Enterprise Library static logger for one named module. Each shortcut method passes a
 * fixed level to log. log builds one text line with the local time, module name, level, message
 * and the stack trace of any exception given. It then writes that line as a LogEntry.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;

namespace CALNORA.CatalogueVersion3.Logging
{
    public class Logger
    {
        private string moduleName;

        public Logger(string moduleName)
        {
            this.moduleName = moduleName;
        }

        public void log(LogLevel level, string message, Exception exception)
        {
            // Stays empty when no exception is passed, so the final slot adds nothing.
            string stackTrace = "";

            if (exception != null)
            {
                stackTrace = exception.StackTrace;
            }
            LogEntry logEntry = new LogEntry();
            // Only the exception's stack trace is added, not its Message.
            string formattedMessage = string.Format("[Date: {0}] [Module: {1}] [Level: {2}] {3} {4}", DateTime.Now, moduleName, level, message, stackTrace);
            logEntry.Message = formattedMessage;

            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(logEntry);
        }

        public void info(string message)
        {
            log(LogLevel.INFO, message, null);
        }

        public void error(string message, Exception exception)
        {
            log(LogLevel.ERROR, message, exception);
        }

        public void debug(string message, Exception exception)
        {
            log(LogLevel.DEBUG, message, exception);
        }

        public void warning(string message)
        {
            log(LogLevel.WARNING, message, null);
        }
    }
}
