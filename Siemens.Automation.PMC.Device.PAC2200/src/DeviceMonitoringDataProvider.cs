/*
 * Starts PAC2200 device monitoring by subscribing to all parameter changes, at a polling rate
 * chosen from the active protocol.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive.Disposables;

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Com.Modbus;

namespace Siemens.Automation.PMC.Device.PAC2200
{
	public class DeviceMonitoringDataProvider : DeviceMonitoringDataProviderBase
    {
        protected override async Task ConnectAsync(CompositeDisposable connections, DeviceActionContext context, CancellationToken token)
        {
            var comInterface = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);
            var protocolId = comInterface.ProtocolId;

            // Modbus TCP-RTU connections poll at the Slow rate; every other protocol polls at the
            // Vsfast rate.
            var disposable = SubscribeToParameterChanges(protocolId == ModbusTcpRtu.ProtocolId ? MonitoringPollingRate.Slow : MonitoringPollingRate.Vsfast, "Counter/counter all parameter changes");

            // Adding the subscription to connections ties its disposal to that group.
            connections.Add(disposable);
        }
    }
}
