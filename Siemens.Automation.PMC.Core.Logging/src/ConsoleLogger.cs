/*
 * Writes log lines to standard output, filtered by a threshold level held by the handler. Each
 * logger made by GetLogger keeps a reference back to its handler and reads the current threshold
 * on every call. Changing LogLevel later therefore also affects loggers already handed out.
 */
using System;

namespace Siemens.Automation.PMC.Core.Logging
{
    public class ConsoleLogger : ILogHandler
    {
        private LogLevel _logLevel;

        public ConsoleLogger(LogLevel logLevel = LogLevel.Debug)
        {
            _logLevel = logLevel;
        }

        LogLevel ILogHandler.LogLevel { get => _logLevel; set => _logLevel = value; }

        ILog ILogHandler.GetLogger(Type type) => new LogImpl(this, type);

        private class LogImpl : ILog
        {
            private readonly ConsoleLogger _logger;
            private readonly string _typeName;

            /// <summary>
            /// Read live from the handler. The enabled checks compare it by enum declaration order,
            /// so with Warning set, IsInfoEnabled is Warning &lt;= Info, which is false, while the
            /// warn and error checks are true. Off disables all four.
            /// </summary>
            private LogLevel LogLevel => _logger._logLevel;

            internal LogImpl(ConsoleLogger logger, Type type)
            {
                _logger = logger;
                _typeName = type.FullName;
            }

            bool ILog.IsDebugEnabled => LogLevel <= LogLevel.Debug;

            bool ILog.IsInfoEnabled => LogLevel <= LogLevel.Info;

            bool ILog.IsWarnEnabled => LogLevel <= LogLevel.Warning;

            bool ILog.IsErrorEnabled => LogLevel <= LogLevel.Error;

            void ILog.Debug(string message)
            {
                if (((ILog)this).IsDebugEnabled)
                    Log("DEBUG", message);
            }

            void ILog.Info(string message)
            {
                if (((ILog)this).IsInfoEnabled)
                    Log("INFO", message);
            }

            void ILog.Warn(string message)
            {
                if (((ILog)this).IsWarnEnabled)
                    Log("WARN", message);
            }

            void ILog.Error(string message)
            {
                if (((ILog)this).IsErrorEnabled)
                    Log("ERROR", message);
            }

            void ILog.Error(string message, Exception ex)
            {
                // String concatenation uses the exception's ToString, so its stack trace is
                // included. A null exception leaves only the message and a trailing colon.
                if (((ILog)this).IsErrorEnabled)
                    Log("ERROR", message + ": " + ex);
            }

            /// <summary>
            /// Each line holds the local time, level tag, full type name and message.
            /// </summary>
            private void Log(string level, string message) => Console.WriteLine(string.Format("[{0}] [{1}] [{2}]: {3}", DateTime.Now, level, _typeName, message));
        }
    }
}
