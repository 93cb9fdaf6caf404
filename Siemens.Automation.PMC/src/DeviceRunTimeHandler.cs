/*
 * Pings and reads devices for quick installation. It creates temporary project items, runs named
 * device actions on them and then removes them. The ping overloads build a project item from a
 * device description, may link it to a gateway parent, and pass it to
 * PerformPingAsync(IProjectItem), which maps known failures to an unsuccessful result. IP-less
 * discovery results arrive as buffered batches. AddChildBreakerAsync reads the breakers behind
 * each communication-module entry through ReadBreakerAsync.
 */
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.PAC4200;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Helper;
using Autofac;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC
{
    public static class DeviceRunTimeHandler
    {
        /// <summary>
        /// Returns pingaction handler
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="project"></param>
        /// <param name="parentItem"></param>
        /// <returns></returns>
        public static async Task<PingAction> PerformPingAsync(DeviceInfoAdvanced deviceInfo, IProject project, IProjectItem parentItem)
        {
            var deviceStorage = deviceInfo.GetInMemoryDeviceStorage();

            // The item is created from in-memory storage only for this ping. The finally block
            // removes it even when the ping throws.
            var projItemTemp = await project.Items.AddAsync(deviceInfo.TypeId, deviceStorage, parentItem);
            var projItem = projItemTemp as IDevice;

            PingAction pingAction;
            try
            {
                pingAction = await PerformPingAsync(projItem);
            }
            finally
            {
                //Remove the new-created node from Project.Items list
                await project.Items.RemoveAsync(projItem);
            }
            return pingAction;
        }

        /// <summary>
        /// Returns pingaction handler
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static async Task<PingAction> PerformPingAsync(IProjectItem item)
        {
            var result = new PingAction();
            try
            {
                // The item must be an IDevice. The cast throws otherwise, and that exception is
                // not among those caught below.
                var deviceAction = await ((IDevice)item).Runtime.ExecuteDeviceActionAsync<IDeviceActionInit, IPingDeviceAction>("Ping");
                result.IsSuccess = deviceAction.IsSuccess;
                result.FoundType = deviceAction.FoundType;
            }
            catch (OperationCanceledException)
            {
                // Cancellation, communication, configuration and connection failures all give the
                // same failed result with an empty found type. Other exception types reach the
                // caller.
                result.IsSuccess = false;
                result.FoundType = TypeId.Empty;
            }
            catch (Siemens.Automation.PMC.Core.Com.CommunicationException)
            {
                result.IsSuccess = false;
                result.FoundType = TypeId.Empty;
            }
            catch (IncorrectConfigurationException)
            {
                result.IsSuccess = false;
                result.FoundType = TypeId.Empty;
            }
            catch (ConnectionFailedException)
            {
                result.IsSuccess = false;
                result.FoundType = TypeId.Empty;
            }
            return result;
        }

        public static async Task<PingAction> PerformPingChildDeviceAsync(DeviceInfoAdvanced parentInfo, DeviceInfoAdvanced childInfo, IProjectItem parentItem, IProject project)
        {
            var _parentStorage = parentInfo.GetInMemoryDeviceStorage();
            // A temporary parent is created first, so the child can be added beneath it and linked
            // to it as a gateway.
            var parentProjItem = await project.Items.AddAsync(parentInfo.TypeId, _parentStorage, parentItem).ConfigureAwait(false);

            // A serial child gets its storage from the serial-specific builder; any other child
            // uses the regular one.
            var _storage = childInfo.Serial ? childInfo.GetInMemoryDeviceStorageForSerialPACDevice() : childInfo.GetInMemoryDeviceStorage();
            var _childProjItem = await project.Items.AddAsync(childInfo.TypeId, _storage, parentProjItem).ConfigureAwait(false);

            DeviceHandler deviceHandler = new DeviceHandler();
            await deviceHandler.CreateGatewayLinkAsync(parentProjItem, _childProjItem);


            // After the ping only the temporary parent item is removed here.
            var pingAction = await PerformPingAsync(_childProjItem);

            //Remove the new-created node from Project.Items list
            await project.Items.RemoveAsync(parentProjItem);
            return pingAction;
        }
        public static async Task<PingAction> PerformPingChildDeviceAsync(DeviceInfoAdvanced childInfo, IProjectItem parentItem, IProject project, IContainer container)
        {
            var _storage = childInfo.Serial ? childInfo.GetInMemoryDeviceStorageForSerialPACDevice() : childInfo.GetInMemoryDeviceStorage();
            // Unlike the overload above, the child goes under the existing parentItem, which is
            // kept, and only the child is temporary.
            var childProjItem = await project.Items.AddAsync(childInfo.TypeId, _storage, parentItem).ConfigureAwait(false);

            DeviceHandler deviceHandler = new DeviceHandler();
            await deviceHandler.CreateGatewayLinkAsync(parentItem, childProjItem);

            // For a serial-capable child behind a parent of this type, the parent's gateway
            // settings are switched to the child's port and interface for the ping, then put back.
            if (childInfo.TypeId.IsSerialSupportedDevice() && parentItem.TypeId == PAC4200.TypeId)
            {
                // The current port and interface index are read before UpdateGatewaySettings
                // changes them, so the later call can restore them. The as-cast expects the
                // parent's com interface to be TCP.
                int currentPort = (await (await ((IDevice)parentItem).GetComInterfaceAsync() as ITcpComInterface).GetGatewayPortAsync()).ToInt();
                int currentGatewayInterface = await deviceHandler.GetGatewayInterfaceIndex(parentItem.ObjectId);
                await deviceHandler.UpdateGatewaySettings(container, project, parentItem as IDevice, childInfo.Port, childInfo.GatewayInterface);

                PingAction pingAction = await PerformPingAsync(childProjItem);
                //Remove the new-created node from Project.Items list
                await project.Items.RemoveAsync(childProjItem);
                // The restore comes after the child is removed, which leaves the parent with its
                // earlier settings.
                await deviceHandler.UpdateGatewaySettings(container, project, parentItem as IDevice, currentPort, currentGatewayInterface);

                return pingAction;
            }
            else
            {
                var pingAction = await PerformPingAsync(childProjItem);
                //Remove the new-created node from Project.Items list
                await project.Items.RemoveAsync(childProjItem);

                return pingAction;
            }
        }


        public static IObservable<IList<QuickInstallationItem>> FetchDevicesviaIPLess(this IIpLessClient ipLessClient, CancellationToken token)
        {
            // Each discovered device becomes a QuickInstallationItem, and items are emitted as
            // lists every 200 ms. Rx time-based buffering emits an empty list for a window with no
            // discoveries.
            return ipLessClient
                        .WhenDiscovered(token)
                        .Select(x => new QuickInstallationItem(x))
                        .Buffer(TimeSpan.FromMilliseconds(200));
        }

        public static async Task AddChildBreakerAsync(IContainer container, SortedList<IPAddress, QuickInstallationItem> items, CancellationToken token)
        {
            // One lifetime scope serves every device resolved in the loop.
            using (var scope = container.BeginLifetimeScope())
            {
                IDevice device = null;
                //try and get the information about breakers connected.
                foreach (var item in items.Where(x => x.Value.DeviceType.IsCOMx00()).OrderBy(x => x.Value.DeviceType).ToArray())
                {
                    try
                    {
                        // An item that already holds a device is read through it. Otherwise, and
                        // also once the token is cancelled, a new device is resolved by type.
                        if (!token.IsCancellationRequested && item.Value.Device != null)
                        {
                            await ReadBreakerAsync(token, item.Value.Device, item.Value).ConfigureAwait(false);
                        }
                        else
                        {
                            using (device = scope.ResolveKeyed<IDevice>(item.Value.DeviceType))
                            {
                                await Using.Async(device.Changes().Begin(), async () =>
                                {
                                    // The new device gets an Ethernet TCP interface to the item's
                                    // IP on the Modbus port, set inside a change scope.
                                    await device.SetComInterfaceAsync(scope.Resolve<IComInterfaceFactory>().Create(
                                        item.Value.DeviceType,
                                        DeviceInterfaceId.Ethernet,
                                        new TcpComInterfaceDataProvider(new HostAddress(item.Value.IpAddress, TcpPort.Modbus)))).ConfigureAwait(false);

                                }).ConfigureAwait(false);
                                // The breaker read is skipped when the IP is not valid, even
                                // though the device has already been configured.
                                if (item.Value.IpAddress.IsValid())
                                {
                                    await ReadBreakerAsync(token, device, item.Value).ConfigureAwait(false);
                                }
                            }
                        }
                    }
                    catch (OperationCanceledException ex)
                    {
                        // Cancellation and communication errors are logged to the console and the
                        // loop moves to the next item. Any other exception ends the method.
                        System.Console.WriteLine("AddChildBreakerAsync(): Exception occrred. " + ex.Message);
                        continue;
                    }
                    catch (Siemens.Automation.PMC.Core.Com.CommunicationException ex)
                    {
                        System.Console.WriteLine("AddChildBreakerAsync(): Exception occrred. " + ex.Message);
                        continue;
                    }
                    finally
                    {
                        // This runs for every visited item, so the loading flag is cleared whether
                        // the read succeeded, failed or was skipped.
                        item.Value.IsLoading = false;
                        device?.Dispose();
                    }
                }
            }
        }

        public static async Task ReadBreakerAsync(CancellationToken token, IDevice device, QuickInstallationItem item)
        {
            // A DeviceValidationException is swallowed, so the read simply ends. Cancellation and
            // communication errors still reach the caller.
            try
            {
                // The init delegate subscribes to WhenBreakerRead, groups breakers into 500 ms
                // batches and adds each batch to the item as it arrives.
                await device.Runtime.ExecuteDeviceActionAsync<IReadBreakerDeviceActionInit>("ReadBreaker",
                    x => x.WhenBreakerRead.Buffer(TimeSpan.FromMilliseconds(500)).Subscribe(entries =>
                    {
                        item.AddBreaker(entries);
                    }), token: token).ConfigureAwait(false);
            }
            catch (DeviceValidationException) { }
        }
        public static Task<IReadBreakerDetails> BreakerReadDetails(this IDevice device, CancellationTokenSource _tokenSource)
        {
            // The task is returned without being awaited, so a failure of the action shows up only
            // when the caller awaits it.
            return device.Runtime.ExecuteDeviceActionAsync<IDeviceActionInit, IReadBreakerDetails>("ReadBreakerDetails", token: _tokenSource.Token);
        }
    }
}
