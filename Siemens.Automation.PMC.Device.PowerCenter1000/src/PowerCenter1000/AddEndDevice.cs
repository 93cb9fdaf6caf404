/*
 * Pairs a batch of discovered end devices into the numbered slots of the connected device over
 * Modbus. ExecuteAsync reads the pairing status of every slot into a slot-to-state dictionary.
 * Each device is then checked against its preset slot, or given the first slot that is ready to
 * pair. For each accepted device the installation code and MAC are written to that slot's
 * parameters and the slot is flagged in a 24-byte command, which is written once after all devices
 * are handled. Results go out through PairingProgress, and both IAddEndDeviceInit setters must be
 * called before execution.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PowerCenter1000.ParameterSet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    [DeviceAction("AddEndDevice")]
    public class AddEndDevice : PowerCenter1000DeviceAction, IAddEndDeviceInit
    {
        /// <summary>
        /// Used only when a preset slot is already occupied, to read the occupant's identity data.
        /// </summary>
        private ITemporaryDevice _temporaryEndDevice;
        /// <summary>
        /// Stored by reference and enumerated once, inside processResult, so it must be set before
        /// the action runs.
        /// </summary>
        private IEnumerable<(DiscoveredEndDevice deviceToPair, byte[] installationCode)> _pairingDeviceInformation;
        /// <summary>
        /// Receives one result per handled device. OnCompleted is reached only after the pairing
        /// command has been written; an exception thrown before that point skips it.
        /// </summary>
        private readonly Subject<(DiscoveredEndDevice discoveredEndDevice, ZigbeePairingResult result)> _progress = new Subject<(DiscoveredEndDevice discoveredEndDevice, ZigbeePairingResult result)>();
        /// <summary>
        /// Holds one byte per slot at index ModbusAddress - 1. A 1 marks a slot whose pairing info
        /// was sent; for example, address 3 sets byte 2.
        /// </summary>
        private byte[] _pairingCommand = new byte[24];

        public AddEndDevice(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        void IAddEndDeviceInit.SetDeviceList(IEnumerable<(DiscoveredEndDevice endDevice, byte[] pairingRequest)> pairingDeviceInformation)
        {
            _pairingDeviceInformation = pairingDeviceInformation;
        }

        void IAddEndDeviceInit.SetTemporaryEndDevice(ITemporaryDevice tempDevice)
        {
            _temporaryEndDevice = tempDevice;
        }

        /// <summary>
        /// A Subject does not replay, so observers must subscribe before the action executes or
        /// they miss earlier results.
        /// </summary>
        IObservable<(DiscoveredEndDevice endDevice, ZigbeePairingResult result)> IAddEndDeviceInit.PairingProgress => _progress;

        /// <summary>
        /// Only sets up the status read and returns; the pairing itself runs in processResult once
        /// the read completes, and the end is signalled through context.Queue.
        /// </summary>
        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            // Runs only after all slot states have been read. As async void, an exception here is
            // not observed by ExecuteAsync, so it is passed to Queue.SetException; otherwise the
            // action finishes through Queue.Continue.
            async void processResult(Dictionary<int, EndDeviceSlotState> endDeviceStatusList)
            {
                try
                {
                // Devices are handled one after another, so a slot reserved in the shared
                // dictionary by an earlier device is no longer offered to a later one.
                foreach (var pairing in _pairingDeviceInformation)
                {
                    if (pairing.deviceToPair.IsModbusAddressSet)
                    {
                        await CheckModbusAddressAndSendPairingInfoAsync(pairing.deviceToPair, pairing.installationCode, endDeviceStatusList, context).ConfigureAwait((false));
                    }
                    else
                    {
                        await GetModbusAddressAndSendPairingInfoAsync(pairing.deviceToPair, pairing.installationCode, endDeviceStatusList, context).ConfigureAwait((false));
                    }
                }

                await SendPairingCommandAsync(context).ConfigureAwait((false));

                _progress.OnCompleted();

                context.Queue.Continue();
                }
                catch (Exception ex)
                {
                    context.Queue.SetException(ex);
                }
            }

            await DiscoverEndDeviceStatesAsync(context, processResult).ConfigureAwait(false);
        }

        private async Task SendPairingCommandAsync(DeviceActionContext context)
        {
            // Skips the write when no slot was flagged, for example when every device got
            // NoFreeSlot or was rejected.
            if (_pairingCommand.Any(x => x == 1))
            {
                var channels = await context.Device.GetCommandsAsync().ConfigureAwait(false);
                var command = channels.Get<ICommand>("CMD_PAIR_UNPAIR");
                await (await context.Communication.GetFeatureAsync<ICommunicationFeatureDataPoints>(context.Device).ConfigureAwait(false)).WriteDataPointAsync(context.Communication, command,new ByteArrayCommandValue(_pairingCommand), context.CancellationToken);
            }
        }

        /// <summary>
        /// Builds the address from the parameter set's command tree, using the named command's
        /// register address and count, with a fixed Modbus device address of 255.
        /// </summary>
        internal static DataPointAddress Address(Siemens.Automation.PMC.Core.ParameterSet.ParameterSet parameterSet, string datapointName)
        {
            var root = parameterSet.DeviceCommandTree;
            var idAddress = root.Get<DeviceCommand>(datapointName);
            return new DataPointAddress(idAddress.Name, idAddress.RegisterAddress, idAddress.RegisterCount)
            {
                DeviceAddress = new ModbusAddress(255)
            };
        }

        private async Task GetModbusAddressAndSendPairingInfoAsync(DiscoveredEndDevice deviceToPair, byte[] installationCode, Dictionary<int, EndDeviceSlotState> slotStates, DeviceActionContext context)
        {
            // Takes the first ready slot in the dictionary's enumeration order and marks it
            // Pairing. If slot 2 is taken this way, the next device without an address gets a
            // later ready slot.
            if (slotStates.Any(x => x.Value.IsReadyToPair()))
            {
                var freeSlot = slotStates.First(x => x.Value.IsReadyToPair());
                // free slot is available
                // assign free modbus address
                slotStates[freeSlot.Key] = EndDeviceSlotState.Pairing;

                // Writes the chosen slot into the caller's object, so progress observers see the
                // assigned address.
                deviceToPair.ModbusAddress = freeSlot.Key;

                await SendPairingInfoAsync(deviceToPair, installationCode, context).ConfigureAwait(false);
            }
            else
            {
                _progress.OnNext((deviceToPair, ZigbeePairingResult.NoFreeSlot));
            }
        }

        private async Task CheckModbusAddressAndSendPairingInfoAsync(DiscoveredEndDevice deviceToPair, byte[] installationCode, Dictionary<int, EndDeviceSlotState> slotStates, DeviceActionContext context)
        {
            // The indexer throws if the preset address has no status entry; processResult's catch
            // then passes that exception to the queue and the remaining devices are not handled.
            var onlineSlotStatus = slotStates[deviceToPair.ModbusAddress];
            // if slot is free based on online status send pairing info
            if (onlineSlotStatus.IsReadyToPair())
            {
                slotStates[deviceToPair.ModbusAddress] = EndDeviceSlotState.Pairing;
                await SendPairingInfoAsync(deviceToPair, installationCode, context).ConfigureAwait(false);
            }
            else
            {
                // the slot we want to use is not free report back to caller
                var onlineDevice = await GetOnlineDeviceInfoAsync(deviceToPair, onlineSlotStatus, context);
                // Reports the device found in the slot, not the one that asked for it.
                _progress.OnNext((onlineDevice, ZigbeePairingResult.SlotIsAlreadyUsed));
            }
        }

        private async Task<DiscoveredEndDevice> GetOnlineDeviceInfoAsync(DiscoveredEndDevice deviceToPair, EndDeviceSlotState onlineSlotStatus, DeviceActionContext context)
        {
            // Starts from the slot address and its read state; the identity data and MAC are
            // filled in by the two calls below.
            var onlineDevice = new DiscoveredEndDevice {ModbusAddress = deviceToPair.ModbusAddress, State = onlineSlotStatus };

            await Utils.ReadIMDataOfEndDeviceAsync(onlineDevice, _temporaryEndDevice).ConfigureAwait(false);
            await Utils.SetZigbeeInfoAsync(onlineDevice, context).ConfigureAwait(false);

            return onlineDevice;
        }

        private async Task SendPairingInfoAsync(DiscoveredEndDevice deviceToPair, byte[] installationCode, DeviceActionContext context)
        {
            try
            {
                var communication = context.Communication;
                var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);

                var parameterSet = await context.Device.GetParameterSetAsync().ConfigureAwait(false);

                // The installation code goes through an address with device address 255 built from
                // the parameter set, while the MAC below is written by name through the context.
                var address =  Address(parameterSet,IndexedNames.GetNameOf_PARAM_ZIGBEE_INSTALLATION_CODE_UNIT_ID(deviceToPair.ModbusAddress));
                                       
                await dataPointsFeature.WriteDataPointAsync(communication,
                                                            address,
                                                            new ByteArrayCommandValue(installationCode),
                                                            context.CancellationToken).ConfigureAwait(false);

                await
                        context.WriteDataPointAsync(
                                IndexedNames
                                .GetNameOf_PARAM_MAC_ADDRESS_UNIT_ID(deviceToPair.ModbusAddress),
                                new ByteArrayCommandValue(deviceToPair.ZigbeeMAC)).ConfigureAwait(false);

                // Flagged only after both writes have succeeded.
                _pairingCommand[deviceToPair.ModbusAddress - 1] = 1;

                _progress.OnNext((deviceToPair, ZigbeePairingResult.PairingInfoIsSent));
            }
            catch (ModbusException)
            {
                // Only a ModbusException becomes a result; any other exception propagates to
                // processResult and stops the batch.
                _progress.OnNext((deviceToPair, ZigbeePairingResult.PowerCenter1000RejectedPairingInfo));
            }
        }

        private static async Task DiscoverEndDeviceStatesAsync(DeviceActionContext context, Action<Dictionary<int, EndDeviceSlotState>> processResult)
        {
            var channels = await context.Device.GetChannelsAsync().ConfigureAwait(false);
            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);

            var endDeviceStatusList = new Dictionary<int, EndDeviceSlotState>();

            var statusChannels = Utils.GetPairingStatusAddresses(channels)?.ToArray();

            // All 24 status points are requested in one read; the completion callback runs only
            // after the whole read has finished.
            dataPointsFeature.WhenDataPointsRead(context.Communication, new[] { ((IEnumerable<IDataPointAddress>)statusChannels, /*cancelable*/(ICancelable)null) })
            .Subscribe(discoverResult =>
            {
                foreach (var statusChannel in statusChannels)
                {
                    // A null structure leaves that slot out of the dictionary, so it can be
                    // neither chosen nor looked up later.
                    var discoveredEndDevice = discoverResult.Item1.GetStructure<DiscoveredEndDevice>(statusChannel);

                    if (discoveredEndDevice != null)
                    {
                        // The slot number comes from the channel name; for example, a name ending
                        // in _07 gives 7.
                        int modbusAddress = Utils.GetAddressFromStatusName(statusChannel.Name);
                        // Add throws if two channels parse to the same slot number.
                        endDeviceStatusList.Add(modbusAddress, discoveredEndDevice.State);
                    }
                }
            }, (ex) =>
            {
                context.Queue.SetException(ex);
            }, () =>
            {
                // Runs only on successful completion; the error path above goes to the queue and
                // processResult never runs.
                processResult(endDeviceStatusList);
            });
        }
    }
}
