/*
 * Helpers that log the outcome of asynchronous work and return the same logger so calls can be
 * chained.
 */
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Logging
{
    public static class ILogExtensions
    {
        public static ILog Info(this ILog log, Task t, string message)
        {
            // Meant for a finished task: a task still running is neither canceled nor faulted, so
            // it falls through to Info.
            if (t.IsCanceled)
                log.Warn("Canceled: " + message);
            else if (t.IsFaulted)
                log.Error(message, t.Exception?.InnerException);
            else
                log.Info(message);
            return log;
        }

        public static async Task<ILog> InfoAsync(this ILog log, string message, Func<Task> action)
        {
            try
            {
                await action().ConfigureAwait(false);
                log.Info(message);
            }
            catch (Exception ex)
            {
                // Any failure, cancellation included, is logged as an error and not rethrown.
                log.Error(message, ex);
            }
            return log;
        }
    }
}
