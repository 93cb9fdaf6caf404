/*
 * Handler that discards everything. Every logger it returns is one shared instance whose checks
 * report false and whose methods do nothing.
 */
using System;

namespace Siemens.Automation.PMC.Core.Logging
{
    public class NullLogger : ILogHandler
    {
        private readonly LogImpl _log = new LogImpl();

        /// <summary>
        /// Always reports Off and ignores assignments, so this handler can never be made to log.
        /// </summary>
        LogLevel ILogHandler.LogLevel { get => LogLevel.Off; set { } }

        ILog ILogHandler.GetLogger(Type type) => _log;

        private class LogImpl : ILog
        {
            bool ILog.IsDebugEnabled => false;

            bool ILog.IsInfoEnabled => false;

            bool ILog.IsWarnEnabled => false;

            bool ILog.IsErrorEnabled => false;

            void ILog.Debug(string message)
            {
            }

            void ILog.Info(string message)
            {
            }

            void ILog.Warn(string message)
            {
            }

            void ILog.Error(string message)
            {
            }

            void ILog.Error(string message, Exception ex)
            {
            }
        }
    }
}
