/*
 * Declares a disposable connection handler that reports whether it is active, starts polling
 * asynchronously and raises an event when the connection is lost.
 */
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.App.Common
{
    public interface IConnectionHandler : IDisposable
    {
        bool IsActive { get; }

        Task StartPollingAsync();

        event EventHandler<EventArgs> OnConnectionLost;

    }
}
