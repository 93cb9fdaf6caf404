/*
 * Contract callers log through. The enabled flags let a caller skip building a costly message when
 * its level would be dropped anyway.
 */
using System;

namespace Siemens.Automation.PMC.Core.Logging
{
    public interface ILog
    {
        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsErrorEnabled { get; }

        void Debug(string message);

        void Info(string message);

        void Warn(string message);

        void Error(string message);

        void Error(string message, Exception ex);
    }
}
