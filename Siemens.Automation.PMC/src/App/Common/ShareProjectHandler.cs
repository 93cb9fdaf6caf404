/*
 * Copies selected devices, with their properties, sub-devices and gateway links, from one project
 * into a target project. AddDevicesToProject seeds an empty map, and the recursive
 * CreateProjectWithSelectedSubDevicesAsync copies each device and records gateway relations in
 * that map. Only after every copy exists does AddDevicesToProject link each new gateway to its new
 * children. Each copy is built from in-memory storage holding the source device's properties and a
 * com interface, added under its parent copy, adjusted for parameter dependencies, and given the
 * source name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.TD400;

namespace Siemens.Automation.PMC.App.Common
{
    public class ShareProjectHandler
    {
        public async Task AddDevicesToProject(IEnumerable<IProjectItem> devicesToAdd, IProject targetProject,
            IDeviceFactory deviceFactory, IProjectItem parentDevice = null)
        {
            // Keyed by original gateway items; each value holds that gateway's new copy (null
            // while not yet or never copied) and the copies of its gateway children.
            Dictionary<IProjectItem, (IProjectItem parentDevice, List<IProjectItem> children)> parentDictionary =
                new Dictionary<IProjectItem, (IProjectItem parentDevice, List<IProjectItem> children)>();
            await CreateProjectWithSelectedSubDevicesAsync(devicesToAdd, targetProject, parentDictionary, deviceFactory,
                    parentDevice)
                .ConfigureAwait(false);
            foreach (KeyValuePair<IProjectItem, (IProjectItem parentDevice, List<IProjectItem> children)> p in
                parentDictionary)
            {
                var newGatewayRelations = p.Value;
                // Entries whose gateway was never copied keep a null parent and are skipped, so
                // their children get no gateway link in the target project.
                if (newGatewayRelations.parentDevice != null)
                {
                    foreach (IProjectItem newChild in newGatewayRelations.children)
                    {
                        await (await newGatewayRelations.parentDevice.GetLinksAsync().ConfigureAwait(false))
                            .AddAsync(newChild.ObjectId, RelationId.GatewayChildren).ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary> recursive function for adding devices to project   </summary>
        /// <returns> Task</returns>
        public async Task CreateProjectWithSelectedSubDevicesAsync(IEnumerable<IProjectItem> devicesToAdd,
            IProject targetProject,
            Dictionary<IProjectItem,
                (IProjectItem parentDevice, List<IProjectItem> children)> parentDictionary,
            IDeviceFactory deviceFactory, IProjectItem parentDevice = null)
        {
            //handle all CommonTypeIds in an uniform manner here
            foreach (IProjectItem deviceToAdd in devicesToAdd
                .Where(device => !device.TypeId.IsUnknown && device.TypeId != TypeId.Project))
            {
                //no need to check the TypeId, because it is in the IStorage!
                InMemoryDeviceStorage storage = new InMemoryDeviceStorage();
                //get all properties (all datapoints)
                (await ((IDevice)deviceToAdd).GetPropertiesAsync().ConfigureAwait(false))
                    .GetAllItems<IProperty>()
                    .ForEach(x => { storage.Properties.Add(x.Name, x.Value); });
                //Special handling for TD400, because the ComInterface has the device address, not the IDevice._DeviceAddress, because that is read only
                if (await CanAddToProject(deviceToAdd))
                {
                    // Reached only for devices accepted by CanAddToProject; a rejected device is
                    // skipped together with its whole sub-tree, because the recursion below is
                    // inside this branch.
                    IProjectItem newDevice = await AddNewDeviceToProjectAsync(deviceToAdd, storage);

                    await MapGatewayRelations(deviceToAdd, newDevice);

                    var children = await GetDeviceChildren(deviceToAdd);
                    // Recurses with the new copy as parentDevice, so children are added under it
                    // in the target project and the original hierarchy is kept.
                    await CreateProjectWithSelectedSubDevicesAsync(children, targetProject, parentDictionary,
                            deviceFactory,
                            newDevice)
                        .ConfigureAwait(false);
                }
            }

            // Records gateway relations in parentDictionary whatever the visit order. A gateway
            // with gateway-child links registers its copy or fills in a missing one. A child with
            // a gateway parent appends its copy to that parent's entry, first creating a
            // placeholder with a null copy if needed. Example: child C visited before gateway G
            // gives G → (null, [C']); visiting G later makes it (G', [C']).
            async Task MapGatewayRelations(IProjectItem originalDevice, IProjectItem newDevice)
            {
                var oldlinks = await originalDevice.GetLinksAsync();
                if (oldlinks.GetGatewayChildLinks().Any())
                {
                    //Hack for the case that the child device is the first one in the loop (of all selected devices), and the gateway device after, this happens when "Select all" is used
                    if (!parentDictionary.ContainsKey(originalDevice))
                    {
                        parentDictionary.Add(originalDevice, (newDevice, new List<IProjectItem>()));
                    }
                    else
                    {
                        // An existing copy is never overwritten, so the first copy recorded for a
                        // gateway wins.
                        var existingGatewayNewDevice = parentDictionary[originalDevice];
                        if (existingGatewayNewDevice.parentDevice == null)
                        {
                            parentDictionary[originalDevice] = (newDevice, existingGatewayNewDevice.children);
                        }
                    }
                }

                var gatewayParentDevice = await oldlinks.GetGatewayParentAsync();
                if (gatewayParentDevice != null)
                {
                    if (!parentDictionary.ContainsKey(gatewayParentDevice))
                    {
                        parentDictionary.Add(gatewayParentDevice,
                            (null, new List<IProjectItem>())); //will be replaced by the child, if the tree is traversed
                    }

                    parentDictionary[gatewayParentDevice].children.Add(newDevice);
                }

            }

            // Gives the copy a com interface and adds it to the target project under the captured
            // parentDevice. It then runs the type's parameter-dependency adjustment inside a
            // change scope opened with Begin and closed when the callback finishes.
            async Task<IProjectItem> AddNewDeviceToProjectAsync(IProjectItem deviceToAdd, InMemoryDeviceStorage storage)
            {
                IDevice device = (IDevice)deviceToAdd;
                IComInterface comInterface;
                // A TD400 gets a newly created Bluetooth interface built from its stored
                // properties instead of its current interface.
                if (((IProjectItem)device).TypeId == TD400.TypeId)
                {
                    comInterface = (await GetBTCommInterface(device));
                }
                else
                {
                    comInterface = await device.GetComInterfaceAsync().ConfigureAwait(false);
                }

                storage.ComInterface = comInterface;

                IProjectItem newDevice = await targetProject.Items
                    .AddAsync(deviceToAdd.TypeId, storage, parentDevice)
                    .ConfigureAwait(false);
                //call AdjustAsync, because the device is created outside of the IProject.
                IParameterDependencies parameterDependencies =
                    await newDevice.TypeId.GetParameterDependenciesAsync();
                await Using.Async(
                    (newDevice as IDevice).Changes().Begin(),
                    async () =>
                    {
                        await parameterDependencies.AdjustAsync(newDevice as IDevice);
                    });
                newDevice.Name = deviceToAdd.Name;
                return newDevice;
            }

            // The Bluetooth name comes from the TagFunction property, falling back to the device
            // name when empty; the address comes from DeviceAddress, with a fixed default when
            // empty.
            async Task<IComInterface> GetBTCommInterface(IDevice device)
            {
                IParameterSetItemInstances properties =
                            await device.GetPropertiesAsync().ConfigureAwait(false);
                var bs = properties.Get<IProperty>("TagFunction").Value.ToStorageString();

                if (bs.IsNullOrEmpty())
                {
                    bs = ((IProjectItem)device).Name;
                }
                var bluetoothAddress = properties
                    .Get<IProperty>("DeviceAddress").Value.ToStorageString();
                if (bluetoothAddress.IsNullOrEmpty()){
                    bluetoothAddress = "00:00:00:00:00:00";
                }
 
                return deviceFactory.GetComInterfaceFactory().Create(TD400.TypeId,
                    DeviceInterfaceId.Bluetooth,
                    new BluetoothComInterfaceDataProvider()
                    {
                        BluetoothAddressFromStorage = bluetoothAddress,
                        BluetoothName = bs
                    });
            }

        }

        /// <summary>
        /// Rejects items that are not IDevice, and TD400 devices whose DeviceAddress property is
        /// empty; every other device is accepted.
        /// </summary>
        public async Task<bool> CanAddToProject(IProjectItem deviceItem)
        {
            IDevice device = deviceItem as IDevice;
            if (device == null)
            {
                return false;
            }

            if (device.TypeId == TD400.TypeId)
            {
                IParameterSetItemInstances properties =
                    await device.GetPropertiesAsync().ConfigureAwait(false);
                if (properties.Get<IProperty>("DeviceAddress").Value.ToStorageString().IsNullOrEmpty())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads only the direct children of the original item through its links; the caller
        /// recurses for deeper levels.
        /// </summary>
        private static async Task<IEnumerable<IProjectItem>> GetDeviceChildren(IProjectItem deviceToAdd)
        {
            return await (await deviceToAdd.GetLinksAsync().ConfigureAwait(false))
                .GetChildrenAsync<IProjectItem>().ConfigureAwait(false);
        }


    }
}
