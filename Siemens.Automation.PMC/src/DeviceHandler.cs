/*
 * Creates, links, configures and removes device items in a project's item tree, and reads or
 * rewrites gateway TCP settings. Most add paths run in the same order: build a device storage, add
 * it under a parent (project.MasterData when no parent is given), optionally link it to a gateway
 * with RelationId.GatewayChildren, adjust the type's parameter dependencies inside a scope opened
 * by Changes().Begin(), and save the project. Search-driven paths walk quick-installation items.
 * They either create devices plus their breakers or remove the device already attached to an item,
 * and they tally the results in an ActionCounterBase. Bluetooth paths give a breaker a com
 * interface built from its gateway's Bluetooth device. Several methods fetch the current project
 * through ProjectHandler instead of taking it as an argument.
 */
using Autofac;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.PAC4200;
using Siemens.Automation.PMC.Device.PowerCenter1000;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC.Helper;
using Siemens.Automation.PMC.Models;
using Siemens.Automation.PMC.Storage.Splx;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC
{
    /// <summary>
    /// Holds no fields, so each call works only on the arguments it receives or on the project
    /// returned by ProjectHandler.
    /// </summary>
    public class DeviceHandler : IDeviceHandler
    {
        /// <summary>
        /// Resolves the child-link targets of parent, or of project.MasterData when parent is null,
        /// back into project items.
        /// </summary>
        public async Task<IList<IProjectItem>> GetChildDevicesAsync(IProject project, IProjectItem parent = null)
        {
            IProjectItem prjItemparentDevice = project.MasterData;
            if (parent != null)
            {
                prjItemparentDevice = parent;
            }
            var prjItemLinks = await prjItemparentDevice.GetLinksAsync();
            return (await project.Items.GetItemsAsync<IProjectItem>(prjItemLinks.GetChildLinks().Select(x => x.TargetId))).ToList();
        }

        /// <summary>
        /// Adds the device described by deviceInfo as an in-memory storage under parentProjectItem,
        /// or under project.MasterData when that is null. PowerCenter1000 items skip the dependency
        /// adjustment; every other type is adjusted before the save. No gateway link is created
        /// here, unlike AddDeviceAsyncWithGatewayLink.
        /// </summary>
        public async Task<IProjectItem> AddDeviceAsync(IProject project, DeviceInfoAdvanced deviceInfo, IProjectItem parentProjectItem = null)
        {
            var storage = DeviceHelper.GetInMemoryDeviceStorage(deviceInfo);
            IProjectItem prjItemparentDevice = project.MasterData;
            if (parentProjectItem != null)
            {
                prjItemparentDevice = parentProjectItem;
            }
            IProjectItem projectItem = await project.Items.AddAsync(deviceInfo.TypeId, storage, prjItemparentDevice).ConfigureAwait(false);

            if (!projectItem.TypeId.Equals(PowerCenter1000.TypeId))
            {
                IParameterDependencies parameterDependencies = await projectItem.TypeId.GetParameterDependenciesAsync();

                // Using.Async runs the adjustment inside the change scope returned by
                // Changes().Begin(), so the dependent parameter values are changed as one batch.
                await Using.Async((projectItem as IDevice).Changes().Begin(), async () =>
                {
                    await parameterDependencies.AdjustAsync(projectItem as IDevice);
                });
            }

            await project.SaveAsync();
            return projectItem;
        }
        /// <summary>
        /// Differs from AddDeviceAsync in four ways: a parent is required because it also receives
        /// the link, the Serial flag selects the storage builder, every type gets the dependency
        /// adjustment, and the link is created before that adjustment runs.
        /// </summary>
        public async Task<IProjectItem> AddDeviceAsyncWithGatewayLink(IProject project, DeviceInfoAdvanced deviceInfo, IProjectItem parentProjectItem)
        {
            var storage = deviceInfo.Serial ? DeviceHelper.GetInMemoryDeviceStorageForSerialPACDevice(deviceInfo) : DeviceHelper.GetInMemoryDeviceStorage(deviceInfo); //For Device from Serial port we need to to use this

            IProjectItem projectItem = await project.Items.AddAsync(deviceInfo.TypeId, storage, parentProjectItem).ConfigureAwait(false);

            // AddAsync already placed the item under the parent; this adds a separate
            // GatewayChildren relation to the parent's links.
            await CreateGatewayLinkAsync(parentProjectItem, projectItem);

            IParameterDependencies parameterDependencies = await projectItem.TypeId.GetParameterDependenciesAsync();

            await Using.Async((projectItem as IDevice).Changes().Begin(), async () =>
            {
                await parameterDependencies.AdjustAsync(projectItem as IDevice);
            });

            await project.SaveAsync();
            return projectItem;
        }

        /// <summary>
        /// Acts only when gatewayDevice has PAC4200.TypeId; any other type returns without changes
        /// or a save. Slot 1 puts the TCP module in slot 1 and clears slot 2, and any other slot
        /// value does the reverse. Example: slot 2 and gatewayPort 503 set Slot1 to NO_COM_MODULE
        /// and Slot2 to PAC4200_MODULE_TCP, then rebuild the TCP interface with gateway port 503.
        /// The container must resolve an IComInterfaceFactory.
        /// </summary>
        public async Task UpdateGatewaySettings(IContainer container, IProject project, IDevice gatewayDevice, int gatewayPort, int slot)
        {
            if (gatewayDevice.TypeId == PAC4200.TypeId)
            {
                IParameterDependencies parameterDependencies = await gatewayDevice.TypeId.GetParameterDependenciesAsync();

                await Using.Async(gatewayDevice.Changes().Begin(), async () =>
                {
                    var properties = await gatewayDevice.GetPropertiesAsync().ConfigureAwait(false);

                    if (slot == 1)
                    {
                        properties.Get<IProperty>("Slot1_PluggedModule").Value.SetValue((int)ModuleType.PAC4200_MODULE_TCP);
                        properties.Get<IProperty>("Slot2_PluggedModule").Value.SetValue((int)ModuleType.NO_COM_MODULE);
                    }
                    else
                    {
                        properties.Get<IProperty>("Slot1_PluggedModule").Value.SetValue((int)ModuleType.NO_COM_MODULE);
                        properties.Get<IProperty>("Slot2_PluggedModule").Value.SetValue((int)ModuleType.PAC4200_MODULE_TCP);
                    }

                    var factory = container.Resolve<IComInterfaceFactory>();

                    // When the current interface is not TCP, the slot properties stay changed but
                    // neither the interface nor the dependencies are touched.
                    if (await gatewayDevice.GetComInterfaceAsync() is ITcpComInterface tcpComInterface)
                    {
                        // Keeps host address, host port, device address and protocol id from the
                        // current interface and replaces only the gateway port.
                        TcpComInterfaceDataProvider tcpComInterfaceDataProvider = new(tcpComInterface.HostAddress, tcpComInterface.HostAddress.TcpPort, tcpComInterface.DeviceAddress, tcpComInterface.ProtocolId, TcpPort.FromInt(gatewayPort));

                        var comInterface = factory.Create(PAC4200.TypeId, tcpComInterfaceDataProvider);

                        await gatewayDevice.SetComInterfaceAsync(comInterface);

                        await parameterDependencies.AdjustAsync(gatewayDevice);
                    }
                });
                // Saves whether or not the TCP branch ran, so a slot change alone is still
                // persisted.
                await project.SaveAsync();
            }
        }

        /// <summary>
        /// Reads back which slot UpdateGatewaySettings gave the TCP module. The result is 0 for a
        /// non-PAC4200 gateway, 1 or 2 for the slot that holds PAC4200_MODULE_TCP, and 1 when
        /// neither slot holds it. Slot 1 is checked first, so it wins if both slots hold the
        /// module.
        /// </summary>
        public async Task<int> GetGatewayInterfaceIndex(ObjectId gatewayObjectId)
        {
            // Looks the id up in the project returned by ProjectHandler, not in a project passed
            // by the caller.
            var project = await ProjectHandler.GetProjectAsync().ConfigureAwait(false);
            IProjectItem gatewayProjectItem = await project.Items.GetAsync<IProjectItem>(gatewayObjectId);
            if (gatewayProjectItem.TypeId != PAC4200.TypeId)
            {
                return 0;
            }
            var properties = await ((IDevice)gatewayProjectItem).GetPropertiesAsync().ConfigureAwait(false);
            if (properties.Get<IProperty>("Slot1_PluggedModule").Value.ToEnum<ModuleType>() == ModuleType.PAC4200_MODULE_TCP)
            {
                return 1;
            }
            else if (properties.Get<IProperty>("Slot2_PluggedModule").Value.ToEnum<ModuleType>() == ModuleType.PAC4200_MODULE_TCP)
            {
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// Returns the gateway port of a PAC4200 gateway that has a TCP com interface; in every
        /// other case it falls back to 502, the standard Modbus TCP port.
        /// </summary>
        public async Task<int> GetGatewayPort(ObjectId gatewayObjectId)
        {
            var project = await ProjectHandler.GetProjectAsync().ConfigureAwait(false);
            IProjectItem gatewayProjectItem = await project.Items.GetAsync<IProjectItem>(gatewayObjectId);
            if (gatewayProjectItem.TypeId == PAC4200.TypeId)
            {
                // The pattern fails for items that are not devices and for non-TCP interfaces, and
                // both cases fall through to 502.
                if (gatewayProjectItem as IDevice is IDevice gatewayDevice && await gatewayDevice.GetComInterfaceAsync() is ITcpComInterface tcpComport)
                {
                    return (await tcpComport.GetGatewayPortAsync()).ToInt();
                }
            }
            return 502;
        }
        /// <summary>
        /// Returns the items RemoveAsync reports as removed, copied into a list before the save,
        /// rather than echoing the input list.
        /// </summary>
        public async Task<IList<IProjectItem>> RemoveDevicesAsync(IProject project, IList<IProjectItem> projectItems)
        {
            var coll = await project.Items.RemoveAsync(projectItems);
            IList<IProjectItem> removedDevices = coll.ToList();
            await project.SaveAsync().ConfigureAwait(false);
            return removedDevices;
        }

        /// <summary>
        /// For each item whose parent is usable, the method acts on the item's attached Device. An
        /// item with no Device gets a new device: PAC4200 items get a TCP storage with MAC and
        /// plant identifier, and other types get an IP-less storage. COMx00 types also get one
        /// Sentron3VA child per breaker entry. An item whose Device is still in a project has that
        /// device removed and counted. The project is saved once at the end. The returned list
        /// holds the created gateways and breakers only.
        /// </summary>
        public async Task<IList<IProjectItem>> AddDeviceFromSearchAsync(IProject project, IList<QuickInstallationItem> quickInstallationItems, ActionCounterBase counter, IProjectItem parentItem = null)
        {
            IList<IProjectItem> createdDevices = new List<IProjectItem>();

            foreach (QuickInstallationItem deviceInfo in quickInstallationItems)
            {
                // The condition is true when parentItem is null, is not a device, or is a device
                // still attached to a project. Items under a detached parent device are skipped
                // entirely, without a refresh.
                if (parentItem is not IDevice parentDevice || parentDevice.Project is not null)
                {
                    if (deviceInfo.Device is null)
                    {
                        IDevice createdDevice;
                        if (deviceInfo.DeviceType == PAC4200.TypeId)
                        {
                            createdDevice = await CreateDeviceFromSearchWithGatewayPort(project, deviceInfo, parentItem);
                        }
                        else
                        {
                            createdDevice = await CreateDeviceFromSearchWithoutGatewayPort(project, deviceInfo, parentItem);
                        }
                        createdDevices.Add(createdDevice);
                        // Counts the gateway itself; each breaker added below is counted
                        // separately.
                        counter.Added++;

                        // Only COMx00 gateways bring breakers along; every other type is refreshed
                        // and goes on to the next item.
                        if (!deviceInfo.DeviceType.IsCOMx00())
                        {
                            // The continue skips the refresh at the end of the loop, so each item
                            // is refreshed exactly once.
                            await deviceInfo.RefreshAsync().ConfigureAwait(false);
                            continue;
                        }

                        foreach (BreakerEntry breakerDevice in deviceInfo.Breakers)
                        {
                            BreakerDetailsDeviceStorage storage = new(breakerDevice);

                            // Each breaker is added under the newly created gateway, not under
                            // parentItem.
                            var s3va = await project.Items.AddAsync(Sentron3VA.TypeId, storage, createdDevice).ConfigureAwait(false);

                            IParameterDependencies breakerParameterDependencies = await s3va.TypeId.GetParameterDependenciesAsync();

                            await Using.Async((s3va as IDevice).Changes().Begin(), async () =>
                            {
                                await breakerParameterDependencies.AdjustAsync(s3va as IDevice);
                            });

                            // Besides being the breaker's parent, the gateway gets a
                            // GatewayChildren link to it, added after the breaker's dependencies
                            // are adjusted.
                            await (await createdDevice.GetLinksAsync().ConfigureAwait(false)).AddAsync(s3va.ObjectId, RelationId.GatewayChildren).ConfigureAwait(false);
                            counter.Added++;

                            createdDevices.Add(s3va);
                        }
                    }
                    else if (deviceInfo.Device.Project is not null)
                    {
                        // Adds however many items RemoveAsync reports, which is not fixed at one.
                        counter.Removed += (await project.Items.RemoveAsync(deviceInfo.Device).ConfigureAwait(false)).Count;
                    }
                    // Also reached for an item whose Device has no project; such an item is only
                    // refreshed.
                    await deviceInfo.RefreshAsync().ConfigureAwait(false);
                }
            }
            await project.SaveAsync().ConfigureAwait(false);

            return createdDevices;
        }


        /// <summary>
        /// Builds a TCP storage on TcpPort.Modbus named after the type's default text and the IP
        /// address, for example "&lt;default text&gt; &lt;ip&gt;". Returns null if the added item
        /// is not an IDevice. Inside the change scope it writes the MAC address and optional plant
        /// identifier, then adjusts dependencies so they see those values.
        /// </summary>
        private async Task<IDevice> CreateDeviceFromSearchWithGatewayPort(IProject project, QuickInstallationItem item, IProjectItem parentItem = null)
        {
            string plantIdentifier = item.PlantIdentifier.Trim();
            InMemoryDeviceStorage storage = DeviceHelper.GetInMemoryDeviceStorage(new()
            {
                TypeId = item.DeviceType,
                IPAddress = item.IpAddress.ToString(),
                Port = TcpPort.Modbus.ToInt(),
                Name = item.DeviceType.GetDefaultText() + " " + item.IpAddress.ToString()
            });
            IProjectItem projectItem = await project.Items.AddAsync(item.DeviceType, storage, parentItem).ConfigureAwait(false);

            if (projectItem is not IDevice device)
            {
                return null;
            }

            IParameterSetItemInstances properties = await device.GetPropertiesAsync();
            IParameterDependencies parameterDependencies = await device.TypeId.GetParameterDependenciesAsync();

            await Using.Async(device.Changes().Begin(), async () =>
            {
                // Writes the MAC address into every storage item matching the MacAddress compare
                // id, not just the first.
                properties.Get<IStorageItem>(CompareIds.MacAddress).ForEach(x => x.Value.SetValue(item.MacAddress));
                // An empty or whitespace-only identifier leaves the property untouched; the
                // null-conditional also skips types without a PlantIdentifier property.
                if (plantIdentifier.IsNotNullOrEmpty())
                {
                    properties.GetByCompareId<IStorageItem>("PlantIdentifier")?.Value.SetValue(plantIdentifier);
                }

                await parameterDependencies.AdjustAsync(device);
            });

            return device;
        }

        /// <summary>
        /// Uses an IP-less storage from the item's basic info. Unlike the gateway-port path, it
        /// sets no MAC or plant identifier, and the result is cast with as, so it is null for
        /// non-device items.
        /// </summary>
        private async Task<IDevice> CreateDeviceFromSearchWithoutGatewayPort(IProject project, QuickInstallationItem item, IProjectItem parentItem = null)
        {
            IpLessDeviceStorage storage = new(item.ToBasicDeviceInfo());
            IProjectItem projectItem = await project.Items.AddAsync(item.DeviceType, storage, parentItem).ConfigureAwait(false);
            IParameterDependencies parameterDependencies = await projectItem.TypeId.GetParameterDependenciesAsync();

            await Using.Async((projectItem as IDevice).Changes().Begin(), async () =>
            {
                await parameterDependencies.AdjustAsync(projectItem as IDevice);
            });
            return projectItem as IDevice;
        }

        /// <summary>
        /// Static variant that works on the project from ProjectHandler.CreateOrGetProjectAsync.
        /// For each breaker item without a Device it needs a gateway: the first project device
        /// whose MAC address property equals basicDeviceInfo._macAddress, or else a new IP-less
        /// gateway added under the parent item. The breaker is then added under that gateway and
        /// linked to it. Breaker items that have a Device are removed without checking their
        /// project. The returned list holds only the gateways created here.
        /// </summary>
        public static async Task<IList<IProjectItem>> AddChildBreakersFromSearchAsync(ActionCounterBase actionCounter, ObjectId _parentObjectId, BasicDeviceInfo basicDeviceInfo, IList<QuickInstallationBreakerItem> quickInstallationBreakerItems, IContainer container, string defaultProjectFileName, string projectName)
        {
            var project = await ProjectHandler.CreateOrGetProjectAsync(container, defaultProjectFileName, projectName).ConfigureAwait(false);

            var parentItem = await project.Items.GetAsync<IProjectItem>(_parentObjectId).ConfigureAwait(false);
            IList<IProjectItem> createdDevices = new List<IProjectItem>();

            foreach (var deviceinfo in quickInstallationBreakerItems)
            {
                if (deviceinfo.Device is null)
                {
                    IProjectItem gateway = null;
                    // The gateway search scans every device in the project for each breaker item.
                    foreach (var device in await project.Items.GetItemsAsync<IDevice>())
                    {
                        // A device matches if any of its MacAddress properties equals the address;
                        // the break keeps the first match.
                        if ((await device.GetPropertiesAsync().ConfigureAwait(false)).Get<IProperty>(CompareIds.MacAddress).Any(p => p.Value.ToMacAddress().Equals(basicDeviceInfo._macAddress)))
                        {
                            gateway = device;
                            break;
                        }

                    }
                    if (gateway is null)
                    {
                        IpLessDeviceStorage storage = new(basicDeviceInfo);
                        gateway = await project.Items.AddAsync(basicDeviceInfo._typeId, storage, parentItem);
                        IParameterDependencies parameterDependencies = await gateway.TypeId.GetParameterDependenciesAsync();

                        await Using.Async((gateway as IDevice).Changes().Begin(), async () =>
                        {
                            await parameterDependencies.AdjustAsync(gateway as IDevice);
                        });
                        // Only a newly created gateway is counted and returned; a gateway that was
                        // found is reused silently.
                        actionCounter.Added++;
                        createdDevices.Add(gateway);
                    }

                    BreakerDetailsDeviceStorage storage2 = new(deviceinfo);
                    var s3va = await project.Items.AddAsync(Sentron3VA.TypeId, storage2, gateway);

                    IParameterDependencies breakerParameterDependencies = await s3va.TypeId.GetParameterDependenciesAsync();

                    await Using.Async((s3va as IDevice).Changes().Begin(), async () =>
                    {
                        await breakerParameterDependencies.AdjustAsync(s3va as IDevice);
                    });

                    await (await gateway.GetLinksAsync()).AddAsync(s3va.ObjectId, RelationId.GatewayChildren);
                    actionCounter.Added++;
                }
                else
                {
                    actionCounter.Removed += (await project.Items.RemoveAsync(deviceinfo.Device)).Count;
                }
                // This refresh needs the container and project names, unlike the refresh used by
                // AddDeviceFromSearchAsync.
                await deviceinfo.RefreshAsync(container, defaultProjectFileName, projectName);
            }
            await project.SaveAsync();

            return createdDevices;
        }


        /// <summary>
        /// Gives the device a Sentron3VA Com060 TCP interface on TcpPort.Modbus at the given IP,
        /// with _breakerAddress as the Modbus unit address. It opens no change scope and does not
        /// save.
        /// </summary>
        public async Task SetComInterface(IDevice device, ILifetimeScope scope, IPAddress _ipAddress, byte _breakerAddress)
        {
            HostAddress hostAddress = new(_ipAddress, TcpPort.Modbus);

            await device.SetComInterfaceAsync(
                scope.Resolve<IComInterfaceFactory>().Create(
                    Sentron3VA.TypeId,
                    DeviceInterfaceId.Com060,
                    new TcpComInterfaceDataProvider(hostAddress, TcpPort.Modbus, new ModbusAddress(_breakerAddress))));
        }
        /// <summary>
        /// Adds only the GatewayChildren relation; the parent-child placement and any save are left
        /// to the caller.
        /// </summary>
        public async Task CreateGatewayLinkAsync(IProjectItem parentItem, IProjectItem childItem)
        {
            var projectItemLinks = await parentItem.GetLinksAsync().ConfigureAwait(false);
            await projectItemLinks.AddAsync(childItem.ObjectId, RelationId.GatewayChildren).ConfigureAwait(false);
        }

        /// <summary>
        /// Resolves a fresh device keyed by the type id from the scope and gives it a TCP interface
        /// on TcpPort.Modbus. The device is not added to any project, and the scope must hold a
        /// keyed registration for that type.
        /// </summary>
        public async Task<IDevice> GetDeviceAsync(ILifetimeScope scope, TypeId typeIdCOMx00, IPAddress ipAddress)
        {
            var newDevice = scope.ResolveKeyed<IDevice>(typeIdCOMx00);

            await Using.Async(newDevice.Changes().Begin(), async () =>
            {
                await newDevice.SetComInterfaceAsync(scope.Resolve<IComInterfaceFactory>().Create(typeIdCOMx00, new TcpComInterfaceDataProvider(ipAddress, TcpPort.Modbus)));
            });

            return newDevice;
        }

        public async Task<IDevice> GetDeviceAsync(ObjectId objectId)
        {
            return await (await ProjectHandler.GetProjectAsync()).Items.GetAsync<IDevice>(objectId);
        }

        /// <summary>
        /// Builds a Bluetooth storage named from the trimmed name plus the address and adds it
        /// under project.MasterData. TD400 gets DeviceAddress and TagFunction properties,
        /// PowerCenter1000 gets IDENT_BLE_DEVICE_ADDRESS, and other types get no extra properties.
        /// The final cast throws if the added item is not an IDevice.
        /// </summary>
        public async Task<IDevice> AddBleDeviceAsync(BluetoothItemBase selectedDevice, IProject project, TypeId typeId)
        {
            InMemoryDeviceStorage storage = new()
            {
                Name = selectedDevice.Name.TrimEnd() + " " + selectedDevice.Address,
                ComInterfaceDataProvider = new BluetoothComInterfaceDataProvider()
                {
                    BluetoothName = selectedDevice.Name,
                    BluetoothAddress = selectedDevice.Address
                },
                DeviceInterfaceId = DeviceInterfaceId.Bluetooth
            };

            if (typeId == TD400.TypeId)
            {
                storage.Properties.Add("DeviceAddress", Helper.Helper.DeviceAddressToStorageString(selectedDevice.Address));
                storage.Properties.Add("TagFunction", selectedDevice.Name);
            }
            else if (typeId == PowerCenter1000.TypeId)
            {
                storage.Properties.Add("IDENT_BLE_DEVICE_ADDRESS", Helper.Helper.DeviceAddressToStorageString(selectedDevice.Address));
            }

            IProjectItem projectItem = await project.Items.AddAsync(typeId, storage, project.MasterData).ConfigureAwait(false);

            IParameterDependencies parameterDependencies = await projectItem.TypeId.GetParameterDependenciesAsync();

            await Using.Async((projectItem as IDevice).Changes().Begin(), async () =>
            {
                await parameterDependencies.AdjustAsync(projectItem as IDevice);
            });

            await project.SaveAsync().ConfigureAwait(false);
            return (IDevice)projectItem;
        }

        /// <summary>
        /// Returns null without adding anything when the gateway's interface is not Bluetooth. The
        /// breaker reuses the gateway's Bluetooth name and address with the FrontSideBus interface
        /// id. The serial number goes into a property that depends on the type, and types other
        /// than Sentron3VA and Sentron3WL store none. The breaker is added under the gateway and
        /// linked to it before its dependencies are adjusted.
        /// </summary>
        public async Task<IDevice> CreateBreakerFromBleGatewayAsync(IDevice bleGateway, IProject project, TypeId typeId, string serialNumber)
        {
            if (await bleGateway.GetComInterfaceAsync().ConfigureAwait(false) is IBluetoothComInterface bluetoothComInterface)
            {
                var bluetoothDevice = await bluetoothComInterface.GetBluetoothDeviceAsync().ConfigureAwait(false);

                InMemoryDeviceStorage storage = new()
                {
                    Name = typeId.GetDefaultText() + " " + serialNumber,
                    ComInterfaceDataProvider = new BluetoothComInterfaceDataProvider()
                    {
                        BluetoothName = bluetoothDevice.Name,
                        BluetoothAddress = bluetoothDevice.Address
                    },
                    DeviceInterfaceId = DeviceInterfaceId.FrontSideBus
                };

                if (typeId == Sentron3VA.TypeId)
                {
                    storage.Properties.Add("IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber", serialNumber);
                }
                else if (typeId == Sentron3WL.TypeId)
                {
                    storage.Properties.Add("EnvIdentCircuitBreaker", serialNumber);
                }

                IProjectItem breakerDevice = await project.Items.AddAsync(typeId, storage, bleGateway).ConfigureAwait(false);

                await (await bleGateway.GetLinksAsync().ConfigureAwait(false)).AddAsync(breakerDevice.ObjectId, RelationId.GatewayChildren).ConfigureAwait(false);

                IParameterDependencies parameterDependencies = await breakerDevice.TypeId.GetParameterDependenciesAsync();

                await Using.Async((breakerDevice as IDevice).Changes().Begin(), async () =>
                {
                    await parameterDependencies.AdjustAsync(breakerDevice as IDevice);
                });

                await project.SaveAsync().ConfigureAwait(false);
                return (IDevice)breakerDevice;
            }
            return null;
        }

        /// <summary>
        /// Overload that creates a breaker through the container rather than from a storage. It
        /// adds the breaker to the current project under MasterData, not under the gateway, and
        /// links and saves it before setting any property. Inside the change scope it sets the
        /// identification number, name and front-side-bus interface. Breaker types other than
        /// Sentron3VA and Sentron3WL are added and linked but get none of these. A gateway without
        /// a Bluetooth interface causes no change.
        /// </summary>
        public async Task CreateBreakerFromBleGatewayAsync(IDevice td400Device, IContainer container, TypeId breakerTypeId, string identificationNumber)
        {
            if (await td400Device.GetComInterfaceAsync().ConfigureAwait(false) is IBluetoothComInterface bluetoothComInterface)
            {
                IBluetoothDevice bluetoothDevice = await bluetoothComInterface.GetBluetoothDeviceAsync().ConfigureAwait(false);
                IDevice breakerDevice = container.ResolveKeyed<IDevice>(breakerTypeId);

                await AddBreakerToProjectAsync(breakerDevice, td400Device).ConfigureAwait(false);

                await Using.Async(breakerDevice.Changes().Begin(), async () =>
                {
                    var properties = await breakerDevice.GetPropertiesAsync().ConfigureAwait(false);
                    if (breakerTypeId == Sentron3VA.TypeId)
                    {
                        properties.Get<IProperty>("IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber").Value.SetValue(identificationNumber);
                        breakerDevice.Name = Sentron3VA.TypeId.GetDefaultText() + " " + identificationNumber;
                        await SetComInterfaceAsync(breakerDevice, bluetoothDevice, Sentron3VA.TypeId, container).ConfigureAwait(false);
                    }
                    else if (breakerTypeId == Sentron3WL.TypeId)
                    {
                        properties.Get<IProperty>("EnvIdentCircuitBreaker").Value.SetValue(identificationNumber);
                        breakerDevice.Name = Sentron3WL.TypeId.GetDefaultText() + " " + identificationNumber;
                        await SetComInterfaceAsync(breakerDevice, bluetoothDevice, Sentron3WL.TypeId, container).ConfigureAwait(false);
                    }
                }).ConfigureAwait(false);

                // A second save, needed because AddBreakerToProjectAsync saved before these
                // property and interface changes were made.
                await (await ProjectHandler.GetProjectAsync().ConfigureAwait(false)).SaveAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// False for any device reached through the TD400 BluetoothComInterface. Otherwise
        /// Sentron3WL is always true and other types follow the SetBlinkingMode command's support.
        /// Example: a Sentron3VA over TCP whose command is unsupported gives false.
        /// </summary>
        public async Task<bool> IsBlinkSupported(IDevice device)
        {
            IParameterSetItemInstances commands = await device.GetCommandsAsync().ConfigureAwait(false);
            IComInterface comInterface = await device.GetComInterfaceAsync();

            bool isBlinkingModeSupported = await commands.GetByCompareId<ICommand>("SetBlinkingMode").IsSupportedAsync();

            if (comInterface is Device.TD400.BluetoothComInterface || (device.TypeId != Sentron3WL.TypeId && !isBlinkingModeSupported))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the breaker's interface from the gateway's Bluetooth address and name, then
        /// adjusts dependencies; it runs inside the caller's change scope.
        /// </summary>
        private async Task SetComInterfaceAsync(IDevice breakerDevice, IBluetoothDevice bluetoothDevice, TypeId typeId, IContainer container)
        {
            await breakerDevice.SetComInterfaceAsync(container.Resolve<IComInterfaceFactory>().Create(typeId, DeviceInterfaceId.FrontSideBus, new BluetoothComInterfaceDataProvider()
            {
                BluetoothAddress = bluetoothDevice.Address,
                BluetoothName = bluetoothDevice.Name,
            })).ConfigureAwait(false);

            await breakerDevice.AdjustDependenciesAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Adds the breaker under project.MasterData, discards the returned item, links the breaker
        /// to the TD400 gateway and saves.
        /// </summary>
        private async Task AddBreakerToProjectAsync(IDevice breakerDevice, IDevice td400Device)
        {
            IProject project = await ProjectHandler.GetProjectAsync().ConfigureAwait(false);
            _ = await project.Items.AddAsync(breakerDevice, project.MasterData).ConfigureAwait(false);
            await (await td400Device.GetLinksAsync().ConfigureAwait(false)).AddAsync(breakerDevice.ObjectId, RelationId.GatewayChildren).ConfigureAwait(false);
            await project.SaveAsync().ConfigureAwait(false);
        }
    }
}
