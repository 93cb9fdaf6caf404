/*
 * Keeps a COMx00 overview list of breaker entries and links breaker devices to a gateway device.
 * UpdateListAsync adds at most one item per serial number. It keeps the list ordered by breaker
 * address and starts the item's initialisation after a short delay. AddBreakerViaCom reuses an
 * existing device whose Modbus address matches and whose link parent is the given gateway.
 * Otherwise it builds a new device through DeviceHandler with a link to that gateway.
 */
using Autofac;

using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;


namespace Siemens.Automation.PMC
{
    public static class COMx00OverViewHandler
    {
        public static async Task UpdateListAsync(IDevice device, CancellationTokenSource cancellationTokenSource, IProjectItemFactory projectItemFactory, BreakerEntry entry, IList<COMx00OverviewItem> cOMx00OverviewItems, IContainer container)
        {
            // Once cancellation is requested, the entry is ignored and the list is left unchanged.
            if (!cancellationTokenSource.IsCancellationRequested)
            {
                var item = new COMx00OverviewItem(projectItemFactory, device, entry);

                // Entries whose serial number is already listed are dropped, so the item built
                // above is discarded for duplicates.
                if (cOMx00OverviewItems.All(x => x.SerialNumber != item.SerialNumber))
                {
                    // Inserts before the first item with a larger address. For example, with
                    // addresses [2, 5, 9], a new 6 goes before 9, giving [2, 5, 6, 9]. A new 12
                    // finds no larger address and is appended. Equal addresses land after the
                    // existing ones.
                    var temp = cOMx00OverviewItems.FirstOrDefault(x => item.BreakerAddress < x.BreakerAddress);

                    if (temp != null)
                    {
                        cOMx00OverviewItems.Insert(cOMx00OverviewItems.IndexOf(temp), item);
                    }
                    else
                    {
                        cOMx00OverviewItems.Add(item);
                    }

                    // ContinueWith wraps InitAsync's task, so the await covers the delay and the
                    // start of InitAsync, not its completion.
                    await Task.Delay(500).ContinueWith(t => item.InitAsync(container));
                }
            }
        }

        /// <summary>
        /// to add breaker if it has been not there AND to make link from breaker to gateway
        /// </summary>
        /// <param name="breakerAddress"></param>
        /// <returns>if breaker and gateway are already there, returns the object and False. Otherwise, it returns new device object with true</returns>
        public static async Task<Tuple<bool, IProjectItem>> AddBreakerViaCom(byte breakerAddress, string name, string address, ObjectId objectId, IProject project)
        {
            // Stays false when an existing linked device is found; it is set to true only when a
            // new device is created below.
            bool fromProject = false;
            IProjectItem projItem = null;
            ObjectId expectedId = objectId;
            // Only project items of the filtered device type are compared against the requested
            // address.
            var devices = from device in project.Items where device is Sentron3VADevice select device;
            foreach (var device in devices)
            {
                var devC = await project.Items.GetAsync<IDevice>(device.ObjectId);
                // The com interface address string is converted to a byte; Convert.ToByte throws
                // if the string is not a number from 0 to 255.
                byte adr = Convert.ToByte((await devC.GetComInterfaceAsync().ConfigureAwait(false)).DeviceAddress.ToAddressString());
                if (breakerAddress == adr)
                {
                    // The link's parent is compared with objectId, so a device with the same
                    // address under another gateway does not count as a match.
                    ObjectId linked = (await (await devC.GetLinksAsync()).GetParentAsync()).ObjectId;  // to get linked device 
                    if (expectedId == linked)
                    {
                        projItem = devC;
                        break;
                    }
                }
            }
            if (projItem == null)
            {
                char[] colon = { ':' };
                // The IP address keeps only the text before the first colon, so "host:port"
                // becomes "host". The port is always 502, whatever follows the colon.
                DeviceInfoAdvanced deviceInfo = new DeviceInfoAdvanced
                {
                    Name = name,
                    IPAddress = address.Split(colon)[0],
                    Port = Convert.ToInt32(502),
                    TypeId = Sentron3VA.TypeId,
                    ModbusAddress = breakerAddress,
                };
                var parent = await project.Items.GetAsync<IDevice>(objectId);
                DeviceHandler deviceHandler = new DeviceHandler();
                // The new device is linked to the gateway fetched by objectId.
                projItem = await deviceHandler.AddDeviceAsyncWithGatewayLink(project, deviceInfo, parent);
                fromProject = true;

            }
            return new Tuple<bool, IProjectItem>(fromProject, projItem);
        }
    }
}
