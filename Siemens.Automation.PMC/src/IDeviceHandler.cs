/*
 * Declares project-level device operations: listing child devices, adding devices from info
 * objects, search results or Bluetooth items, removing devices, linking children to gateways and
 * setting communication interfaces. The parent item defaults to null where it is optional, but
 * AddDeviceAsyncWithGatewayLink requires one. Gateway lookups take an ObjectId and return a port
 * or an interface index as an int.
 */
using Autofac;
using Siemens.Automation.PMC.Core.Project;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC
{
    public interface IDeviceHandler
    {
        Task<IList<IProjectItem>> GetChildDevicesAsync(IProject project, IProjectItem parent = null);
        Task<IProjectItem> AddDeviceAsync(IProject project, App.Common.DeviceInfoAdvanced deviceInfo, IProjectItem parentProjectItem = null);
        Task<IProjectItem> AddDeviceAsyncWithGatewayLink(IProject project, App.Common.DeviceInfoAdvanced deviceInfo, IProjectItem parentProjectItem);
        Task<IList<IProjectItem>> RemoveDevicesAsync(IProject project, IList<IProjectItem> projectItems);
        Task<IList<IProjectItem>> AddDeviceFromSearchAsync(IProject project, IList<App.Common.QuickInstallationItem> quickInstallationItems, App.Common.ActionCounterBase counter, IProjectItem parentItem = null);
        Task SetComInterface(IDevice device, ILifetimeScope scope, IPAddress _ipAddress, byte _breakerAddress);
        Task CreateGatewayLinkAsync(IProjectItem parentItem, IProjectItem childItem);
        /// <summary>
        /// There are two overloads: this one finds a device by type and IP address within a
        /// lifetime scope, and the next one finds it by ObjectId.
        /// </summary>
        Task<IDevice> GetDeviceAsync(ILifetimeScope scope, TypeId typeIdCOMx00, IPAddress ipAddress);
        Task<IDevice> GetDeviceAsync(ObjectId objectId);
        Task<IDevice> AddBleDeviceAsync(Bluetooth.BluetoothItemBase selectedDevice, IProject project, TypeId typeId);
        /// <summary>
        /// This overload takes a project and returns the created breaker; the next overload takes a
        /// container and returns no device.
        /// </summary>
        Task<IDevice> CreateBreakerFromBleGatewayAsync(IDevice bleGateway, IProject project, TypeId typeId, string serialNumber);
        Task CreateBreakerFromBleGatewayAsync(IDevice td400Device, IContainer container, TypeId breakerTypeId, string identificationNumber);
        Task<bool> IsBlinkSupported(IDevice device);
        Task UpdateGatewaySettings(IContainer container, IProject project, IDevice gatewayDevice, int gatewayPort, int slot);
        Task<int> GetGatewayPort(ObjectId gatewayObjectId);
        Task<int> GetGatewayInterfaceIndex(ObjectId gatewayObjectId);
    }
}
