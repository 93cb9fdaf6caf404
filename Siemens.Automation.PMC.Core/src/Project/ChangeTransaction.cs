/*
 * Handle returned by ChangeHandler.Begin; disposing it asynchronously ends one nesting level by
 * awaiting the handler's EndAsync, which may evaluate queued dependency changes.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    internal class ChangeTransaction : IAsyncDisposable
    {
        private readonly ChangeHandler _changeHandler;

        internal ChangeTransaction(ChangeHandler changeHandler)
        {
            _changeHandler = changeHandler;
        }

        public async Task DisposeAsync()
        {
            await _changeHandler.EndAsync().ConfigureAwait(false);
        }
    }
}
