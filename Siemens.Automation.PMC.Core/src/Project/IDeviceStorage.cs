/*
 * Extends container storage with two asynchronous loads for a device: its com interface, given a
 * factory, and its cloud data, into a supplied ICloudData.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IDeviceStorage: IParameterSetContainerStorage
    {
        Task LoadComInterfaceAsync(IDevice device, IComInterfaceFactory comInterfaceFactory);
        Task LoadCloudDataAsync(IDevice device, ICloudData cloudData);
    }
}
