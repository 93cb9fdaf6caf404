/*
 * Subscribes the PAC4200 to parameter-change and message-change monitoring, picking one polling
 * rate for both from the protocol of the device's communication interface.
 */
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200
{
    public class DeviceMonitoringDataProvider : DeviceMonitoringDataProviderBase
    {
        protected override async Task ConnectAsync(CompositeDisposable connections, DeviceActionContext context, System.Threading.CancellationToken token)
        {
            // The protocol is looked up once and used for both subscriptions.
            var protocolId = (await context.Device.GetComInterfaceAsync().ConfigureAwait(false)).ProtocolId;
            // Modbus TCP-RTU connections poll slowly; any other protocol, such as plain Modbus
            // TCP, polls fast.
            var connection1 = base.SubscribeToParameterChanges(
                protocolId == ModbusTcpRtu.ProtocolId ? MonitoringPollingRate.Slow : MonitoringPollingRate.Fast,
                "Counter/Internal/counter all parameter changes");
            // Each subscription goes into the caller's composite, so disposing that composite ends
            // both subscriptions.
            connections.Add(connection1);
            var connection2 = base.SubscribeToMessagesChanges(
                protocolId == ModbusTcpRtu.ProtocolId ? MonitoringPollingRate.Slow : MonitoringPollingRate.Fast, "Counter/Internal/event counter");
            connections.Add(connection2);
        }
    }
}
