/*
 * Adds the PAC4200 product-name read to the shared device-information feature by implementing the
 * interface method explicitly and sending it to the base class's overload that takes no data
 * points.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200
{
    public class CommunicationFeatureDeviceInformationPAC4200 : CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation
    {
        public CommunicationFeatureDeviceInformationPAC4200(IDevice device) { }

        /// <summary>
        /// The explicit implementation drops the dataPoints argument, so the product name is read
        /// only through the communication, device address and cancellation token.
        /// </summary>
        async Task<string> ICommunicationFeatureDeviceInformation.ReadProductNameAsync(ICommunication communication, IDeviceAddress deviceAddress, IParameterSetItemInstances dataPoints, System.Threading.CancellationToken token)
        {
            return await ReadProductNameAsync(communication, deviceAddress, token).ConfigureAwait(false);
        }
    }
}
