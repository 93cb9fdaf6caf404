using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Provided a empty/discard <see cref="IAsyncDisposable"/>.
    /// </summary>
    public static class AsyncDisposable
    {
        /// <summary>
        /// The empty dispose object.
        /// </summary>
        public static readonly IAsyncDisposable Empty = new EmptyAsyncDisposable();

        /// <summary>
        /// A stateless instance, so one shared Empty can be disposed any number of times.
        /// </summary>
        private class EmptyAsyncDisposable : IAsyncDisposable
        {
            Task IAsyncDisposable.DisposeAsync()
            {
                // Completes at once so awaiting callers never wait.
                return Task.CompletedTask;
            }
        }
    }
}
