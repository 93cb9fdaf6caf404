/*
 * Reads a device's product name over a given connection, using the device address and a set of
 * data point instances.
 */
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface ICommunicationFeatureDeviceInformation : ICommunicationFeature {
    Task<string> ReadProductNameAsync(ICommunication communication, IDeviceAddress deviceAddress, IParameterSetItemInstances dataPoints, CancellationToken token);
  }
}
