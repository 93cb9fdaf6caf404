/*
 * Reads a device's product name by polling its DeviceName data point through the data-point
 * feature and returning the displayed value. If reading or formatting that value throws, the first
 * identifier of the empty type id is returned instead. The read error therefore does not
 * propagate.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.TD400
{
    public class CommunicationFeatureDeviceInformationTD400 : CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation
    {
        private readonly IDevice _device;

        public CommunicationFeatureDeviceInformationTD400(IDevice device)
        {
            _device = device;
        }

        async Task<string> ICommunicationFeatureDeviceInformation.ReadProductNameAsync(ICommunication communication, IDeviceAddress deviceAddress, IParameterSetItemInstances dataPoints, CancellationToken token)
        {
			var deviceNameDataPoint = dataPoints.Get<IPollable>("DeviceName");
			var dataPointsFeature = await communication.GetFeatureAsync<ICommunicationFeatureDataPoints>(_device);
			string name;
			try
			{
				var values = await dataPointsFeature.ReadDataPointsAsync(communication, new[] { deviceNameDataPoint }, token);
				name = values.GetValue(deviceNameDataPoint, CultureInfo.InvariantCulture, DateTimeZone.Utc).ToDisplayString();
			}
			catch (Exception)
			{
				name = (await TypeId.Empty.GetIdentifierAsync().ConfigureAwait(false)).First();
			}
			// Leading and trailing whitespace is removed from both the read name and the fallback
			// name.
			return name.Trim();
		}
    }
}
