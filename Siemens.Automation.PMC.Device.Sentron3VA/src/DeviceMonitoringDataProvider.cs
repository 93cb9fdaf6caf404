/*
 * Monitors a 3VA breaker. On connect it reads the breaker profile status once as an availability
 * check, then subscribes with automatic polling to the last event log entry and to the breaker
 * status. GetBreakerStatus turns each polled status structure into a BreakerStatus.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Breaker;
using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public class DeviceMonitoringDataProvider : DeviceMonitoringDataProviderBase
	{
		protected override async Task ConnectAsync(CompositeDisposable connections, DeviceActionContext context, CancellationToken token)
		{
			// This single read only proves the breaker answers before any subscription is made.
			var structureBreakerStatus = await context.ReadDataPointAsync<BreakerProfileStatus>("BREAKER_PROFILE_STATUS").ConfigureAwait(continueOnCapturedContext: false);
			if (structureBreakerStatus == null)
			{
				var breakerUnavailableException = new Exception("Breaker is not available");
				OnErrorOccured(breakerUnavailableException);
				// The same exception is reported through OnErrorOccured and then thrown, so the
				// connect fails and no subscription is created.
				throw breakerUnavailableException;
			}
			IDisposable disposable = SubscribeToMessagesChanges(MonitoringPollingRate.Automatic, "LAST_EVENT_LOG_OID_Link");
			// Adding each subscription to connections means disposing that composite ends both.
			connections.Add(disposable);
			IDisposable disposable2 = SubscribeToBreakerStatusChanges(MonitoringPollingRate.Automatic, "BREAKER_PROFILE_STATUS");
			connections.Add(disposable2);
		}

		protected override BreakerStatus? GetBreakerStatus(IDataPointValues values, IPollable statusChannel)
		{
			BreakerProfileStatus structureBreakerStatus = values.GetStructure<BreakerProfileStatus>(statusChannel);
			if (structureBreakerStatus == null)
			{
				OnErrorOccured(new Exception("Breaker is not available"));
				// Unlike ConnectAsync, a missing structure here is reported but not thrown; the
				// caller receives null.
				return null;
			}
			BreakerStatus? value = structureBreakerStatus.ToBreakerStatus();
			return value;
		}
	}
}
