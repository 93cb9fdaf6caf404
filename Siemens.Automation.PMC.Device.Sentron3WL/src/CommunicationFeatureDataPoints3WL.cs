/*
 * Customises how data point values are written to the breaker. Each write goes out as one Modbus
 * write-multiple-registers request, built from the data point address's Modbus address, start
 * register and register count. The caller's cancellation token is passed on to that request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
	public class CommunicationFeatureDataPoints3WL : CommunicationFeatureDataPoints
	{
		#region Constructors

		public CommunicationFeatureDataPoints3WL(IDevice device, IModbusStructureFactory structureFactory,
			ISystemTimeZone systemTimeZone)
			: base(device, structureFactory, systemTimeZone)
		{
		}

		#endregion

		#region Methods

		protected override async Task WriteRegisterAsync(ICommunicationModbus modbus, IDataPointAddress dataPointAddress,
			byte[] bytes, CancellationToken token)
		{
			// The Modbus address is awaited first because the address object only provides it
			// asynchronously. The bytes are passed on unchanged.
			await modbus.WriteMultipleRegistersAsync(await dataPointAddress.GetModbusAddressAsync().ConfigureAwait(false),
				dataPointAddress.RegisterAddress, dataPointAddress.RegisterCount, bytes, token).ConfigureAwait(false);
		}

		#endregion
	}
}
