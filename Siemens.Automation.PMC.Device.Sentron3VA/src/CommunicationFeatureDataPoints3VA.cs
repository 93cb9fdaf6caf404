/*
 * Adapts delayed-acknowledge data-point writing to the 3VA. The address of the delayed-acknowledge
 * status data point is read from the device properties and cached after the first lookup. Each
 * write goes out as a single-register or multi-register Modbus write, chosen by the data point's
 * register count.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Com.Modbus;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public class CommunicationFeatureDataPoints3VA : CommunicationFeatureDataPointsDelayedAcknowledge
	{
		/// <summary>
		/// Cache for the status data point address, filled on the first request.
		/// </summary>
		[AllowNull, MaybeNull]
		private IDataPointAddress _delayedAcknowledgeDataPointAddress;
  
		public CommunicationFeatureDataPoints3VA(IDevice device, IModbusStructureFactory structureFactory, ISystemTimeZone systemTimeZone)
		: base(device, structureFactory, systemTimeZone)
		{
		}

		protected override async Task<IDataPointAddress> GetDelayedAcknowledgeDataPointAddressAsync()
		{
			// The check is on null, so if the property lookup yields null, the next call looks it
			// up again.
			if (_delayedAcknowledgeDataPointAddress == null)
			{
				var propertyInstance = await Device.GetPropertiesAsync().ConfigureAwait(continueOnCapturedContext: false);
				_delayedAcknowledgeDataPointAddress = propertyInstance.Get<IDataPointAddress>("DELAYED_ACKNOWLEDGE_COMMAND_STATUS_Link");
			}
			return _delayedAcknowledgeDataPointAddress;
		}

		protected override async Task<ModbusResponse> SendModbusRequestAsync(IDataPointAddress dataPointAddress, ICommunicationModbus modbus, byte[] bytes, CancellationToken token)
		{
			// Exactly one register uses the single-register write. Any other count, for example 2,
			// uses the multi-register write with that count and the whole byte array. A count of 0
			// also takes the multi-register path.
			return dataPointAddress.RegisterCount == 1
				? await modbus.TryWriteSingleRegisterAsync(await dataPointAddress.GetModbusAddressAsync().ConfigureAwait(continueOnCapturedContext: false), dataPointAddress.RegisterAddress, bytes, token).ConfigureAwait(continueOnCapturedContext: false)
				: await modbus.TryWriteMultipleRegistersAsync(await dataPointAddress.GetModbusAddressAsync().ConfigureAwait(continueOnCapturedContext: false), dataPointAddress.RegisterAddress, dataPointAddress.RegisterCount, bytes, token).ConfigureAwait(continueOnCapturedContext: false);
		}
	}
}
