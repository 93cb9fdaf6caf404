/*
 * Reads the product name through the shared base helper and keeps only the text before the first
 * semicolon. A null or empty name becomes an empty string.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    public class CommunicationFeatureDeviceInformationSentron3WA : CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation
    {
        public CommunicationFeatureDeviceInformationSentron3WA(IDevice device) : base()
        {
        }

        async Task<string> ICommunicationFeatureDeviceInformation.ReadProductNameAsync(ICommunication communication, IDeviceAddress deviceAddress, IParameterSetItemInstances dataPoints, CancellationToken token)
        {
            var name = await CommunicationFeatureDeviceInformation.ReadProductNameAsync(communication, deviceAddress, token).ConfigureAwait(false);
            // For example, "3WA;X;Y" becomes "3WA". Splitting an empty string yields one empty
            // element, so First never throws here.
            return (name.IsNullOrEmpty() ? string.Empty : name)
                .Split(';')
                .First();
        }
    }
}
