/*
 * Monitors a breaker by polling two data points: the last messages and the breaker profile status.
 * Devices reached through the ModbusTcpRtu protocol are polled at the fast rate and all others at
 * the normal rate. Both subscriptions go into the shared composite disposable, so disposing it
 * stops both. Each status poll is turned into a breaker status and then updated with the
 * unacknowledged-trip and warning structures read from the DS92 data points.
 */
using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Com.Modbus;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
	public class DeviceMonitoringDataProvider : DeviceMonitoringDataProviderBase
	{
		protected override async Task ConnectAsync(CompositeDisposable connections, DeviceActionContext context,
			CancellationToken token)
		{
			var protocolId = (await context.Device.GetComInterfaceAsync().ConfigureAwait(false)).ProtocolId;
			// The protocol is read once and the same rate choice is applied to both subscriptions.
			// For example, a ModbusTcpRtu interface gets PollingRateFast for both.
			var subscribeMessages = SubscribeToMessagesChanges(protocolId == ModbusTcpRtu.ProtocolId
				? MonitoringPollingRate.PollingRateFast
				: MonitoringPollingRate.PollingRateNormal, "LastMessagesOid");
			connections.Add(subscribeMessages);
			var subscribe = SubscribeToBreakerStatusChanges(protocolId == ModbusTcpRtu.ProtocolId
				? MonitoringPollingRate.PollingRateFast
				: MonitoringPollingRate.PollingRateNormal, "BreakerProfileStatus");
			connections.Add(subscribe);
		}

		protected override BreakerStatus? GetBreakerStatus(IDataPointValues values, IPollable statusChannel)
		{
			// ToBreakerStatus can yield null. The null-conditional calls below then skip both
			// updates, and null is returned.
			var breakerStatus = values.GetStructure<BreakerProfileStatus>(statusChannel).ToBreakerStatus();
			var breakerTripAcknowledgedStatus =
				values.GetStructure<BreakerNotAcknowledgedTripStatus>("DS92/DiagTripsTripUnit");
			// The trip update is applied before the warning update, so the warning structure is
			// the last to modify the status.
			breakerStatus?.UpdateBreakerStatus(breakerTripAcknowledgedStatus);
			var breakerWarningStatus = values.GetStructure<BreakerWarningStatus>("DS92/DiagWarningTripUnit");
			breakerStatus?.UpdateBreakerStatus(breakerWarningStatus);
			return breakerStatus;
		}
	}
}
