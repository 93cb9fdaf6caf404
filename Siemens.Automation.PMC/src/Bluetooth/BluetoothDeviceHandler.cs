/*
 * Finds or adds a TD400 project device for a selected Bluetooth item and manages the monitor
 * connection used to change its pairing pin. AddOrUpdateTd400InProject first looks for a TD400
 * whose stored device address equals the item's address. It then looks for a TD400 whose Bluetooth
 * interface has no valid address and rebinds that device to the item, and only if both lookups
 * fail is a new device added. The chosen device is kept in _td400Device, which both lookup helpers
 * set as a side effect. The connection methods each resolve a monitor for the item from the
 * container's TD400MonitorFactory.
 */
namespace Siemens.Automation.PMC.Bluetooth
{
    using Autofac;
    using Siemens.Automation.PMC.App.Common;
    using Siemens.Automation.PMC.Com.Bluetooth;
    using Siemens.Automation.PMC.Core.ParameterSet;
    using Siemens.Automation.PMC.Core.Project;
    using Siemens.Automation.PMC.Device.TD400;
    using Siemens.Automation.PMC.Helper;
    using System.Linq;
    using System.Threading.Tasks;

    public class BluetoothDeviceHandler
    {
        private readonly IContainer _container;
        /// <summary>
        /// Holds the last device found or added, set by the lookup helpers or by the add branch and
        /// returned from AddOrUpdateTd400InProject.
        /// </summary>
        private IDevice _td400Device;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="container">The container.</param>
        public BluetoothDeviceHandler(IContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Adds the device in project if TD400 device with given address not present or update TD400 device with given address.
        /// </summary>
        /// <param name="selectedDevice">The selected TD400 device.</param>
        /// <returns>TD400 device</returns>
        public async Task<IDevice> AddOrUpdateTd400InProject(BluetoothItemBase selectedDevice)
        {
            var project = await ProjectHandler.GetProjectAsync();
            // The && short-circuits, so the interface rebinding in DeviceWithoutBleFoundInProject
            // only happens when no address match exists.
            if (!await DeviceFoundInProject(project, selectedDevice) && !await DeviceWithoutBleFoundInProject(project, selectedDevice))
            {
                _td400Device = await new DeviceHandler().AddBleDeviceAsync(selectedDevice, project, TD400.TypeId);
            }

            // When a lookup matched, this is the device that lookup stored.
            return _td400Device;
        }

        /// <summary>
        /// Connects with the specified TD400 device asynchronously.
        /// </summary>
        /// <param name="item">The TD400 Device.</param>
        /// <param name="isConnected">Connection status.</param>
        /// <returns>If connection is successful then <c>True</c>; Otherwise <c>false</c>.</returns>
        public async Task<bool> ConnectForPairingPinChange(BluetoothItemBase item, bool isConnected = true)
        {
            var monitor = await _container.Resolve<TD400MonitorFactory>().GetAsync(item).ConfigureAwait(false);
            await monitor.StartAsync().ConfigureAwait(false);
            // Polls once per second, breaking as soon as the monitor is connected and otherwise
            // waiting while it still reports connecting. The body always runs once. For example, a
            // link made 2.5 s in is first seen on the fourth check, at 3 s.
            do
            {
                if (monitor.IsConnected)
                    break;
                await Task.Delay(1000);
            }
            while (monitor.IsConnecting);
            // If the monitor ends connected, the argument is returned as passed, so passing false
            // yields false even when the connection succeeded.
            if (!monitor.IsConnected)
                isConnected = false;
            return isConnected;
        }

        /// <summary>
        /// Disconnect with the specified TD400 device asynchronously.
        /// </summary>
        /// <param name="item">The TD400 Device.</param>
        public async Task Disconnect(BluetoothItemBase item)
        {
            // Resolves the item's monitor through the same factory and stops it.
            await (await _container.Resolve<TD400MonitorFactory>().GetAsync(item).ConfigureAwait(false)).StopAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the mac address of the TD400 asynchronously.
        /// </summary>
        /// <param name="item">The TD400 device.</param>
        /// <returns>Mac address if found; Otherwise empty</returns>
        public async Task<string> GetMacAddress(BluetoothItemBase item)
        {
            var monitor = await _container.Resolve<TD400MonitorFactory>().GetAsync(item).ConfigureAwait(false);
            return await monitor.GetMacAddress();
        }

        internal static async Task<string> GetDeviceAddresssAsync(IProjectItem item)
        {
            // Casts the item to IDevice and converts its DeviceAddress storage string, so the
            // result can be compared with scanned Bluetooth addresses.
            return Helper.DeviceAddressFromStorageString((await ((IDevice)item).GetPropertiesAsync().ConfigureAwait(false)).Get<Core.ParameterSet.IStorageItem>("DeviceAddress").Value.ToStorageString(), true);
        }

#pragma warning disable AsyncFixer03 // Avoid fire & forget async void methods.
        private async Task<bool> DeviceFoundInProject(IProject project, BluetoothItemBase selectedDevice)
#pragma warning restore AsyncFixer03 // Avoid fire & forget async void methods.
        {
            foreach (var item in project.Items)
            {
                if (item.TypeId == TD400.TypeId)
                {
                    // Uses exact string equality with the scanned address, and the first matching
                    // TD400 in project order wins.
                    if (await GetDeviceAddresssAsync(item) == selectedDevice.Address)
                    {
                        _td400Device = (IDevice)item;
                        return true;
                    }
                }
            }
            return false;
        }

        private async Task<bool> DeviceWithoutBleFoundInProject(IProject project, BluetoothItemBase selectedDevice)
        {
            // Only TD400 devices are checked, in project order.
            foreach (var item in project.Items.OfType<IDevice>().Where(x => x.TypeId == TD400.TypeId))
            {
                if (await item.GetComInterfaceAsync().ConfigureAwait(false) is IBluetoothComInterface comInterface)
                {
                    var btDevice = await comInterface.GetBluetoothDeviceAsync().ConfigureAwait(false);
                    // A device qualifies when it has no Bluetooth device yet or that device's
                    // address is not valid. Devices whose interface is not a Bluetooth interface
                    // are skipped.
                    if (btDevice == null || !btDevice.AddressIsValid())
                    {
                        // The new interface and the dependency adjustment are applied together
                        // inside a change scope opened by item.Changes().Begin().
                        await Core.Using.Async(item.Changes().Begin(), async () =>
                        {
                            await item.SetComInterfaceAsync(_container.Resolve<IComInterfaceFactory>().Create(
                                                              TD400.TypeId,
                                                              DeviceInterfaceId.Bluetooth,
                                                              new Core.Com.BluetoothComInterfaceDataProvider()
                                                              {
                                                                  BluetoothAddress = selectedDevice.Address,
                                                                  BluetoothName = selectedDevice.Name
                                                              })).ConfigureAwait(false);
                            // Dependencies are adjusted after the new interface is set, so they
                            // reflect it.
                            await item.AdjustDependenciesAsync().ConfigureAwait(false);
                        }).ConfigureAwait(false);
                        // Only the first qualifying device is rebound, and any others are left
                        // unchanged.
                        _td400Device = item;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
