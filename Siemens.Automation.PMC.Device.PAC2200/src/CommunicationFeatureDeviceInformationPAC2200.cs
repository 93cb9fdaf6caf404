/*
 * Provides the PAC2200 device-information feature by reusing its base and re-implementing only the
 * product-name read.
 */
using Siemens.Automation.PMC.Com.Modbus;
using System;
using System.Threading.Tasks;
using System.Threading;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC2200
{
    public class CommunicationFeatureDeviceInformationPAC2200 : CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation
    {
        /// <summary>
        /// Calls made through the interface land here and forward to the static overload, which
        /// takes only the communication, address and token.
        /// </summary>
        async Task<string> ICommunicationFeatureDeviceInformation.ReadProductNameAsync(ICommunication communication, IDeviceAddress deviceAddress, IParameterSetItemInstances dataPoints, CancellationToken token)
        {
            return await CommunicationFeatureDeviceInformation.ReadProductNameAsync(communication, deviceAddress, token).ConfigureAwait(false);
        }
    }
}
