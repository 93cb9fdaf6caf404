/*
 * Wraps a shared CommunicationModbus so that each holder connects and disconnects with its own
 * RefCounter, which is created from the clock at construction. ConnectAsync, Disconnect and
 * Dispose all pass that same instance. Connecting returns the wrapper itself, so callers keep
 * holding it. Feature lookup, IsConnected and GetService go straight to the wrapped object.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class CommunicationRefCounter : ICommunication
    {
        private readonly CommunicationModbus _communication;
        private readonly RefCounter _refCounter;

        public CommunicationRefCounter(IClock clock, CommunicationModbus communication)
        {
            _communication = communication;
            _refCounter = RefCounter.Create(clock);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the disposing path releases the reference; with disposing false nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _communication.Disconnect(_refCounter);
            }
        }

        Task<T> ICommunicationFeatureProvider.GetFeatureAsync<T>(IDevice device) => ((ICommunicationFeatureProvider)_communication).GetFeatureAsync<T>(device);

        bool ICommunication.IsConnected => ((ICommunication)_communication).IsConnected;

        async Task<ICommunication> ICommunication.ConnectAsync(CancellationToken token)
        {
            await _communication.ConnectAsync(_refCounter, token).ConfigureAwait(false);
            return this;
        }

        /// <summary>
        /// The isCleanExit flag is not passed on, so this is the same call that Dispose makes.
        /// </summary>
        void ICommunication.Disconnect(bool isCleanExit)
        {
            _communication.Disconnect(_refCounter);
        }

        object IServiceProvider.GetService(Type serviceType) => ((IServiceProvider)_communication).GetService(serviceType);
    }
}
