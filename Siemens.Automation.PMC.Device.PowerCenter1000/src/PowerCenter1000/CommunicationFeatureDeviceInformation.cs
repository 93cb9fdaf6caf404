/*
 * Supplies the product name for the device-information feature without any bus traffic: it takes
 * the already read "DeviceType" property from the given data points and returns its display string
 * as a completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    internal class CommunicationFeatureDeviceInformation : ICommunicationFeatureDeviceInformation
    {
        public Task<string> ReadProductNameAsync(ICommunication communication, IDeviceAddress deviceAddress, IParameterSetItemInstances dataPoints, CancellationToken token)
        {
            return Task.FromResult(dataPoints
                .Get<IProperty>("DeviceType")
                .Value.ToDisplayString());
        }
    }
}
