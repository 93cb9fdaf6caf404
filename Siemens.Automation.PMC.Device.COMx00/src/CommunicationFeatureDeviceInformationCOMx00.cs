/*
 * Supplies the COMx00 device information feature, which keeps everything from
 * CommunicationFeatureDeviceInformation except how the product name is read.
 */
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.COMx00
{
    /// <summary>
    /// Communication feature device information for COMx00
    /// </summary>
    public class CommunicationFeatureDeviceInformationCOMx00 : CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation
    {
        async Task<string> ICommunicationFeatureDeviceInformation.ReadProductNameAsync(ICommunication communication, IDeviceAddress deviceAddress, IParameterSetItemInstances dataPoints, CancellationToken token)
        {
            // The dataPoints argument is ignored; the name is read through the static base helper,
            // which gets only the connection, the device address and the token.
            return await CommunicationFeatureDeviceInformation.ReadProductNameAsync(communication, deviceAddress, token).ConfigureAwait(false);
        }
    }
}
