/*
 * Hands out loggers per type under one shared threshold level.
 */
using System;

namespace Siemens.Automation.PMC.Core.Logging
{
    public interface ILogHandler
    {
        LogLevel LogLevel { get; set; }

        ILog GetLogger(Type type);
    }
}
