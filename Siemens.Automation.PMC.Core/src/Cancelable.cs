using System.Threading;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Pairs a value with the token that cancels the work on it.
    /// </summary>
    public static class Cancelable
    {
        public static ICancelable<T> Create<T>(T value, CancellationToken token) => new TokenCancelable<T>(value, token);

        private sealed class TokenCancelable<T> : ICancelable<T>
        {
            private readonly CancellationToken _token;

            public TokenCancelable(T value, CancellationToken token)
            {
                Value = value;
                _token = token;
            }

            public T Value { get; }

            public bool IsCanceled => _token.IsCancellationRequested;
        }
    }
}
