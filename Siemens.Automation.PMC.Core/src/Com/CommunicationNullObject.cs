/*
 * Communication that performs no I/O: it reports being connected, ConnectAsync completes at once
 * with this same object, Disconnect and Dispose do nothing, and feature and service lookups return
 * default(T) and null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
    public class CommunicationNullObject : ICommunication
    {
        public CommunicationNullObject()
        {
        }
        public void Dispose()
        {
            Dispose(true);
        }
        protected virtual void Dispose(bool disposing)
        {
        }
        Task<T> ICommunicationFeatureProvider.GetFeatureAsync<T>(IDevice device)
        {
            return Task.FromResult(default(T));
        }
        bool ICommunication.IsConnected => true;
        Task<ICommunication> ICommunication.ConnectAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult((ICommunication)this);
        }
        void ICommunication.Disconnect(bool isCleanExit)
        {
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return null;
        }
    }
}
