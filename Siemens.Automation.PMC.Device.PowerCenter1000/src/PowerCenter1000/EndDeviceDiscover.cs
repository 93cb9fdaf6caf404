/*
 * Reports each used end-device slot of the PowerCenter1000 as a DiscoveredEndDevice through
 * WhenDeviceFound. ExecuteAsync first reads every connection status, then subscribes to a read of
 * the pairing-status data points. Each result is processed by an async step that fills in the
 * address and the combined state of every slot. For used slots it reads Zigbee info and, for
 * paired devices, IM data through the temporary device. Errors go to both the subject and the
 * action queue, and completion closes the subject before the queue continues.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    [DeviceAction("EndDeviceDiscover")]
    public class EndDeviceDiscover : PowerCenter1000DeviceAction, IEndDeviceDiscoverInit
    {
        private ITemporaryDevice _temporaryDevice;
        /// <summary>
        /// As a plain Subject it keeps no past values, so a subscriber that attaches after the
        /// action has started misses the devices already published.
        /// </summary>
        private readonly Subject<DiscoveredEndDevice> _read = new Subject<DiscoveredEndDevice>();

        public EndDeviceDiscover(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        public IObservable<DiscoveredEndDevice> WhenDeviceFound => _read;

        void IEndDeviceDiscoverInit.SetTemporaryDevice(ITemporaryDevice tempDevice)
        {
            _temporaryDevice = tempDevice;
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var channels = await context.Device.GetChannelsAsync().ConfigureAwait(false);
            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);

            // Connection states are read first and in full so each pairing state can be refined
            // while the pairing states are processed.
            var connectionStatusChannels = Utils.GetConnectionStatusAddresses(channels)?.ToArray();

            // This read is awaited before the pairing read starts, so a failure here throws out of
            // ExecuteAsync and _read never receives OnError.
            var connectionStatusValues = await dataPointsFeature.ReadDataPointsAsync(context.Communication, connectionStatusChannels, context.CancellationToken).ConfigureAwait(false);

            var pairingStatusChannels = Utils.GetPairingStatusAddresses(channels)?.ToArray();

            // Each emission becomes an Observable.FromAsync step, and Concat starts a step only
            // after the previous one finishes, so detail reads for different results never
            // overlap.
            dataPointsFeature.WhenDataPointsRead(context.Communication, new[] { ((IEnumerable<IDataPointAddress>)pairingStatusChannels, /*cancelable*/(ICancelable)null) })
            .Select(discoverResult => Observable.FromAsync(async () =>
            {
                foreach (var statusChannel in pairingStatusChannels)
                {
                    var discoveredEndDevice = discoverResult.Item1.GetStructure<DiscoveredEndDevice>(statusChannel);

                    if (discoveredEndDevice != null)
                    {
                        // The address is set before the state lookup because
                        // GetStatusFromConnectionState receives the whole device along with all
                        // connection values.
                        discoveredEndDevice.ModbusAddress = Utils.GetAddressFromStatusName(statusChannel.Name);
                        discoveredEndDevice.State = Utils.GetStatusFromConnectionState(discoveredEndDevice, connectionStatusValues);
                        // Only used slots are reported; free slots produce no WhenDeviceFound
                        // event.
                        if (discoveredEndDevice.State.IsUsed())
                        {
                            await ReadEndDeviceDetailsAsync(discoveredEndDevice, context).ConfigureAwait(false);
                        }
                    }
                }
                return;
            }))
            .Concat().Subscribe((x) => { }, ex => { _read.OnError(ex); context.Queue.SetException(ex); }, () =>
                               {
                                   // Completion comes after every queued detail read has finished,
                                   // so all devices have been published.
                                   _read.OnCompleted();
                                   context.Queue.Continue();
                               });
        }

        /// <summary>
        /// Zigbee info is filled in for every used slot, and each device is published exactly once,
        /// on either the unpaired path or the paired path.
        /// </summary>
        private async Task ReadEndDeviceDetailsAsync(DiscoveredEndDevice discoveredEndDevice, DeviceActionContext context)
        {
            await Utils.SetZigbeeInfoAsync(discoveredEndDevice, context).ConfigureAwait(false);

            // A device that is not yet paired cannot answer on its own address, so only its MAC is
            // reported and its type is left empty.
            if (discoveredEndDevice.State.IsPaired() == false)
            {
                discoveredEndDevice.DeviceType = TypeId.Empty;
                _read.OnNext(discoveredEndDevice);
                return;
            }

            // _temporaryDevice is only assigned through SetTemporaryDevice, so that call must come
            // before any paired device is processed here.
            await Utils.ReadIMDataOfEndDeviceAsync(discoveredEndDevice, _temporaryDevice).ConfigureAwait(false);

            _read.OnNext(discoveredEndDevice);
        }
    }
}
