using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Com.Modbus;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// Handles the PAC3200 device monitoring.
    /// </summary>
    /// <seealso cref="DeviceMonitoringDataProviderBase" />
    public class DeviceMonitoringDataProvider : DeviceMonitoringDataProviderBase
    {
        /// <summary>
        /// Establishes connection to device for monitoring.
        /// Subscribes to the counter parameter changes with a polling rate depending on the protocol.
        /// </summary>
        /// <param name="connections"></param>
        /// <param name="context">The device action context.</param>
        /// <param name="token">The cancellation token for Establishing monitoring connection to device.</param>
        /// <returns>Awaitable task</returns>
        protected override async Task ConnectAsync(System.Reactive.Disposables.CompositeDisposable connections, DeviceActionContext context, CancellationToken token)
        {
            // The polling rate depends on the protocol of the configured com interface, so it is
            // read fresh each time a monitoring connection is made.
            var comInterface = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);
            // Modbus TCP/RTU polls slowly and every other protocol polls fast; a protocol added
            // later gets the fast rate unless it is listed here.
            var pollingRate = comInterface.ProtocolId == ModbusTcpRtu.ProtocolId
                                            ? MonitoringPollingRate.Slow
                                            : MonitoringPollingRate.Fast;
            var subscription = SubscribeToParameterChanges(pollingRate, "Counter/counter all parameter changes");
            // Adding the subscription to connections ties its lifetime to the composite, so
            // disposing the composite stops the polling.
            connections.Add(subscription);
        }
    }
}
