/*
 * Supplies one cancellation token: the caller's token when one is given, otherwise a token from an
 * internal source that cancels itself after the timeout. The timeout is ignored when a caller
 * token is given.
 */
using System;
using System.Threading;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public class ChainedCancellation : IDisposable
    {
        private readonly CancellationToken _token;
        private readonly CancellationTokenSource _cts;
        public bool IsCancellationRequested => _token.IsCancellationRequested || (_cts?.IsCancellationRequested ?? false);

        public CancellationToken Token => _cts?.Token ?? _token;

        public ChainedCancellation(CancellationToken token, TimeSpan timeout)
        {
            _token = token;

            if (token == default(CancellationToken))
            {
                _cts = new CancellationTokenSource(timeout);
            }
        }

        public void Dispose()
        {
            // Cancelling before disposing signals the end of the scope to anyone still holding
            // Token.
            _cts?.Cancel();
            _cts?.Dispose();
        }
    }
}
