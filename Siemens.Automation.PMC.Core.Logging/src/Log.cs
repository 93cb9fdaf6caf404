/*
 * Holds the process-wide handler, with reads and writes behind one lock. Assigning null restores
 * the do-nothing handler.
 */
using System;

namespace Siemens.Automation.PMC.Core.Logging
{
    public class Log
    {
        private static readonly ILogHandler Empty = new NullLogger();
        private static readonly object _lock = new object();

        private static ILogHandler _logHandler = Empty;

        public static ILogHandler LogHandler
        {
            get
            {
                lock (_lock)
                {
                    return _logHandler;
                }
            }
            set
            {
                lock (_lock)
                {
                    _logHandler = value ?? Empty;
                }
            }
        }

        /// <summary>
        /// The category is ignored, and the returned logger stays tied to the handler current at
        /// this call.
        /// </summary>
        public static ILog GetLogger(Type type, string category = "") => LogHandler.GetLogger(type);
    }
}
