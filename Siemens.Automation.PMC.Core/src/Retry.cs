using System;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core
{
    public static class Retry
    {
        /// <summary>
        /// Runs execute up to retryCount + 1 times. Each attempt gets a token that is cancelled
        /// after delay or with token; a failed attempt is run again after delayOnRetry. The last
        /// failure, or a cancellation of token, surfaces to the caller.
        /// </summary>
        public static async Task<T> OnExceptionAsync<T>(int retryCount, TimeSpan delay, TimeSpan delayOnRetry, CancellationToken token, Func<CancellationToken, Task<T>> execute)
        {
            for (var attempt = 0; ; attempt++)
            {
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(token))
                {
                    cts.CancelAfter(delay);
                    try
                    {
                        return await execute(cts.Token).ConfigureAwait(false);
                    }
                    catch (Exception) when (attempt < retryCount && !token.IsCancellationRequested)
                    {
                    }
                }

                await Task.Delay(delayOnRetry, token).ConfigureAwait(false);
            }
        }
    }
}
