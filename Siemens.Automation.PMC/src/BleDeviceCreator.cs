/*
 * Creates project devices backed by storage taken from a Bluetooth item. PingAndCreateDeviceAsync
 * adds the device under a parent folder and starts a TD400 monitor for it from the args' factory.
 * It then waits while the monitor is connecting, and either removes the device or saves the
 * project. CreateDeviceAsync skips the connection check and passes creation in the project root to
 * the injected helper.
 */
using Siemens.Automation.PMC._Interfaces;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Threading.Tasks;


namespace Siemens.Automation.PMC
{
    public class BleDeviceCreator : IBleDeviceCreator
    {
        private readonly IDeviceCreatorHelper m_DeviceCreatorHelper;
        public BleDeviceCreator(IDeviceCreatorHelper deviceCreatorHelper)
        {
            m_DeviceCreatorHelper = deviceCreatorHelper;
        }

        public async Task<Tuple<bool, IProjectItem>> PingAndCreateDeviceAsync(DeviceCreatorArgs creatorArgs, IProject project)
        {
            // Storage is looked up on the args' BLE item by device name and is handed to AddAsync,
            // so the new item is backed by it.
            IDeviceStorage storage = creatorArgs.BleItem.GetInMemoryDeviceStorage(creatorArgs.DeviceName);

            IProjectItem folder = await project.Items.GetAsync<IProjectItem>(creatorArgs.ParentObjId);
            // The device is added before any connection attempt, which is why a failed connection
            // has to remove it again below.
            IProjectItem projItem = await project.Items.AddAsync(creatorArgs.TypeId, storage, folder);

            // The cast needs the type id to produce an IDevice; any other item type throws
            // InvalidCastException here.
            IDevice device = (IDevice)projItem;
            var td400Monitor = await creatorArgs.TD400MonitorFactory.GetAsync(device).ConfigureAwait(false);

            bool bRet = true;
            

            await td400Monitor.StartAsync().ConfigureAwait(false);
            // A start already running elsewhere (the factory's connection event) is waited for.
            while (!td400Monitor.IsConnected && td400Monitor.IsConnecting)
            {
                // The monitor is polled once a second with no timeout, so the loop lasts as long
                // as IsConnecting stays true.
                await Task.Delay(1000).ConfigureAwait(false);
            }

           // An unreachable device never stays in the project.
           if (!td400Monitor.IsConnected)
            {
                await project.Items.RemoveAsync(device);
                device = null;
                bRet = false;
                Console.WriteLine($"PingAndCreateDeviceAsync(): Failed to connect, Connection status: {bRet}" );
                
            }
            else
            {
                await project.SaveAsync();
            }

            // Returns (true, device) after a save, or (false, null) after the removal.
            return new Tuple<bool, IProjectItem>(bRet, device);
        }
        public async Task<IProjectItem> CreateDeviceAsync(DeviceCreatorArgs creatorArgs, IProject project)
        {
            return await m_DeviceCreatorHelper.CreateDeviceInRoot(project, creatorArgs.TypeId, creatorArgs.BleItem.GetInMemoryDeviceStorage(creatorArgs.DeviceName), project.MasterData);
        }
    }
}
