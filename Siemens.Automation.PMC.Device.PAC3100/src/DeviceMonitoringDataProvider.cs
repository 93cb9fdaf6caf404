/*
 * Monitoring data provider for this device type. On connect it registers one parameter-change
 * subscription at the medium polling rate and adds its disposable to the shared
 * CompositeDisposable, so disposing that collection ends the subscription.
 */
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Device.PAC3100
{
    public class DeviceMonitoringDataProvider : DeviceMonitoringDataProviderBase
    {
        protected override Task ConnectAsync(CompositeDisposable connections, DeviceActionContext context, CancellationToken token)
        {
            connections.Add(SubscribeToParameterChanges(MonitoringPollingRate.Medium, "Counter/Counters/counter all parameter changes"));
            return Task.CompletedTask;
        }
    }
}
