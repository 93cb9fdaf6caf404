/*
 * Turns device data from discovery, or from a query, into project content: it names the project
 * item, fills its parameter values and attaches a TCP communication interface. The basic
 * constructor leaves the detailed info null, so firmware and bootloader revisions are filled only
 * when a detailed info was given. The detailed constructor stores the same object as the basic
 * info too. Link, widget and cloud loads complete at once without doing anything.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.IpLess
{
    /// <summary>
    /// Project storage for a found device, filled from discovery data and optionally query details.
    /// </summary>
    public class IpLessDeviceStorage : IDeviceStorage
    {
        /// <summary>
        /// Source of the name, the addresses, the MAC, the plant identifier and the order number.
        /// </summary>
        private readonly IBasicDeviceInfo _basicDeviceInfo;

        /// <summary>
        /// Null unless the detailed constructor was used; the revision properties are filled only
        /// when it is set.
        /// </summary>
        private readonly IDetailedDeviceInfo _detailedDeviceInfo;

        /// <summary>
        /// Compared with DeviceInterfaceId.Empty in LoadComInterfaceAsync to choose which factory
        /// overload to call.
        /// </summary>
        public DeviceInterfaceId DeviceInterfaceId { get; set; }

        public IpLessDeviceStorage(IBasicDeviceInfo basicDeviceInfo)
        {
            _basicDeviceInfo = basicDeviceInfo;
        }

        /// <summary>
        /// The cast routes to the basic constructor, so both fields refer to the same object.
        /// </summary>
        public IpLessDeviceStorage(IDetailedDeviceInfo detailedDeviceInfo)
            : this((IBasicDeviceInfo)detailedDeviceInfo)
        {
            _detailedDeviceInfo = detailedDeviceInfo;
        }

        async Task IProjectItemStorage.LoadNameAsync(IProjectItem projectItem)
        {
            var deviceTypeName = await _basicDeviceInfo.DeviceType.GetDefaultTextAsync().ConfigureAwait(false);
            // The name is the device type text followed by the IP address.
            projectItem.Name = $"{deviceTypeName} {_basicDeviceInfo.IpAddress}";
        }

        Task IProjectItemStorage.LoadLinksAsync(IProjectItem projectItem)
        {
            return Task.CompletedTask;
        }

        Task IParameterSetContainerStorage.LoadPropertiesAsync(IParameterSetContainer parameterSetContainer, IParameterSetItemInstances properties)
        {
            // Every item returned for a compare ID receives the value, so several matching items
            // are all set.
            properties.Get<IStorageItem>(CompareIds.IpAddress).ForEach(x => x.Value.SetValue(_basicDeviceInfo.IpAddress));
            properties.Get<IStorageItem>(CompareIds.Netmask).ForEach(x => x.Value.SetValue(_basicDeviceInfo.Netmask));
            properties.Get<IStorageItem>(CompareIds.Gateway).ForEach(x => x.Value.SetValue(_basicDeviceInfo.Gateway));
            properties.Get<IStorageItem>(CompareIds.MacAddress).ForEach(x => x.Value.SetValue(_basicDeviceInfo.MacAddress));

            // Missing parameters are skipped, since the lookup may return null.
            properties.GetByCompareId<IStorageItem>("PlantIdentifier")?.Value.SetValue(_basicDeviceInfo.PlantIdentifier);
            properties.GetByCompareId<IStorageItem>("OrderNumber")?.Value.SetValue(_basicDeviceInfo.OrderNumber);

            // Firmware and bootloader revisions come only from query data, which basic discovery
            // info does not carry.
            if (_detailedDeviceInfo != null)
            {
                properties.GetByCompareId<IStorageItem>("FirmwareRevision")?.Value.SetValue(_detailedDeviceInfo.FirmwareVersion);
                properties.GetByCompareId<IStorageItem>("BootloaderRevision")?.Value.SetValue(_detailedDeviceInfo.BootloaderVersion);
            }

            return Task.CompletedTask;
        }

        Task IParameterSetContainerStorage.LoadWidgetsAsync(IParameterSetContainer parameterSetContainer, IWidgetInstances widgets)
        {
            return Task.CompletedTask;
        }

        async Task IDeviceStorage.LoadComInterfaceAsync(IDevice device, IComInterfaceFactory comInterfaceFactory)
        {
            // An empty interface ID uses the factory overload without one; both reach the device
            // over Modbus TCP at its IP address.
            if (DeviceInterfaceId == DeviceInterfaceId.Empty)
            {
                await device.SetComInterfaceAsync(comInterfaceFactory.Create(device.TypeId, new TcpComInterfaceDataProvider(_basicDeviceInfo.IpAddress, TcpPort.Modbus))).ConfigureAwait(false);
            }
            else
            {
                await device.SetComInterfaceAsync(comInterfaceFactory.Create(device.TypeId, DeviceInterfaceId, new TcpComInterfaceDataProvider(_basicDeviceInfo.IpAddress, TcpPort.Modbus))).ConfigureAwait(false);
            }
        }

        Task IDeviceStorage.LoadCloudDataAsync(IDevice device, ICloudData cloudData)
        {
            return Task.CompletedTask;
        }
    }
}
