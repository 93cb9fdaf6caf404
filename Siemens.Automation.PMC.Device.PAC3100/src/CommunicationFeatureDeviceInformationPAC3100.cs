/*
 * Supplies the device-information communication feature for this device type. Reading the product
 * name drops the data-point argument and delegates to the shared static reader on the base class.
 */
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3100
{
    public class CommunicationFeatureDeviceInformationPAC3100 : CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation
    {
        public CommunicationFeatureDeviceInformationPAC3100(IDevice device)
        {
        }

        /// <summary>
        /// Explicit implementation, so it is reachable only through the interface; communication,
        /// address and token are forwarded unchanged.
        /// </summary>
        async Task<string> ICommunicationFeatureDeviceInformation.ReadProductNameAsync(ICommunication communication,
            IDeviceAddress deviceAddress, IParameterSetItemInstances dataPoints, CancellationToken token)
        {
            return await CommunicationFeatureDeviceInformation.ReadProductNameAsync(communication, deviceAddress, token).ConfigureAwait(false);
        }
    }
}
