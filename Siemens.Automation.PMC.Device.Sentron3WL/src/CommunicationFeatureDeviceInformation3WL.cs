/*
 * Reads the breaker's product name by fetching the "Type" data point through the device's data
 * point feature and taking the text of the returned breaker string. If that read or its decoding
 * throws, it falls back to the first identifier of the empty type id instead. Either way the
 * result is trimmed before it is returned.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
	public class CommunicationFeatureDeviceInformation3WL : ICommunicationFeatureDeviceInformation
	{
		private readonly IDevice _device;

		public CommunicationFeatureDeviceInformation3WL(IDevice device)
		{
			_device = device;
		}

		async Task<string> ICommunicationFeatureDeviceInformation.ReadProductNameAsync(ICommunication communication,
			IDeviceAddress deviceAddress, IParameterSetItemInstances dataPoints, CancellationToken token)
		{
			// Looking up this data point and fetching the feature happen outside the try block, so
			// failures in either step reach the caller.
			var deviceNameProperty = dataPoints.Get<IDataPointAddress>("Type");
			var dps = await communication.GetFeatureAsync<ICommunicationFeatureDataPoints>(_device);
			string productName;
			try
			{
				var values = await dps.ReadDataPointsAsync(communication, new[] {deviceNameProperty}, token)
					.ConfigureAwait(false);
				productName = values.GetStructure<BreakerString>(deviceNameProperty).Text;
			}
			catch(Exception)
			{
				// Any exception from the read or the structure decoding lands here. First throws
				// if the empty type id yields no identifiers.
				productName =
					(await TypeId.Empty.GetIdentifierAsync().ConfigureAwait(false)).First();
			}

			// Trimming strips padding, whichever branch produced the name.
			return productName.Trim();
		}
	}
}
