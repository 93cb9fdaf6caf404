/*
 * Starts two monitoring subscriptions for a COMx00 device once a connection is made: parameter
 * changes tracked through BDS_CNT_CHANGES, and messages tracked through LAST_EVENT_LOG_OID.
 */
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.COMx00
{
    /// <summary>
    /// Device monitoring data provider
    /// </summary>
    public class DeviceMonitoringDataProvider : DeviceMonitoringDataProviderBase
    {
        /// <summary>
        /// Perform connection
        /// </summary>
        /// <param name="connections">Connection</param>
        /// <param name="context">Device action context</param>
        /// <param name="token">Cancellation token</param>
        protected override async Task ConnectAsync(CompositeDisposable connections, DeviceActionContext context, CancellationToken token)
        {
            var protocol = (await context.Device.GetComInterfaceAsync().ConfigureAwait(false)).ProtocolId;
            var parametersConnection = SubscribeToParameterChanges(MonitoringPollingRate.Fast, "BDS_CNT_CHANGES");
            // Each subscription goes into the shared CompositeDisposable, so disposing it ends
            // both.
            connections.Add(parametersConnection);
            // Messages are polled at the fast rate only for the Modbus TCP/RTU protocol; every
            // other protocol uses the slow rate.
            var messagesConnection = SubscribeToMessagesChanges(protocol == ModbusTcpRtu.ProtocolId ? MonitoringPollingRate.Fast : MonitoringPollingRate.Slow, "LAST_EVENT_LOG_OID");
            connections.Add(messagesConnection);
        }
    }
}
