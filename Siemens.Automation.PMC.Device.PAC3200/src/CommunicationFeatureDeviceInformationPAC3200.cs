using System;
using System.Threading;
using System.Threading.Tasks;

using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// 3200 instance of the device information communication feature.
    /// </summary>
    /// <seealso cref="Com.Modbus.CommunicationFeatureDeviceInformation" />
    /// <seealso cref="ICommunicationFeatureDeviceInformation" />
    public class CommunicationFeatureDeviceInformationPAC3200 : CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationFeatureDeviceInformationPAC3200"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public CommunicationFeatureDeviceInformationPAC3200(IDevice device)
        { }

        /// <summary>
        /// Reads the device's product name asynchronous.
        /// </summary>
        /// <param name="communication"></param>
        /// <param name="deviceAddress"></param>
        /// <param name="dataPoints"></param>
        /// <param name="token"></param>
        /// <returns>
        /// The string representation of device's product name. Either <c>null</c> or trimmed empty string if product name not known.
        /// </returns>
        async Task<string> ICommunicationFeatureDeviceInformation.ReadProductNameAsync(ICommunication communication,
            IDeviceAddress deviceAddress, IParameterSetItemInstances dataPoints, CancellationToken token)
        {
            // The dataPoints argument is not used; the product name is read through the shared
            // Modbus implementation, so a null or blank result means the name is not known.
            return await CommunicationFeatureDeviceInformation.ReadProductNameAsync(communication, deviceAddress, token).ConfigureAwait(false);
        }
    }
}
