/*
 * Connects the app to bonded Bluetooth LE devices through Android GATT and keeps one connection
 * record per device address in ConnectionRecords. The constructor seeds records from LE devices
 * that are already bonded. It hooks BluetoothPairing so that bond changes update those records and
 * finish pending connection tasks, and it resolves the service and characteristic UUIDs once.
 * Connect and disconnect go through _listOfgatts, which holds the open GATT handle per address.
 * Modbus requests are written to, read from and notified on characteristics of that handle.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using Autofac;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Device.TD400;
using SentronA.ViewModels;
using Xamarin.Android.Net;
using BluetoothAdapter = Android.Bluetooth.BluetoothAdapter;
using ConnectionState = Siemens.Automation.PMC.Com.Bluetooth.ConnectionState;

namespace SentronA.Bluetooth
{
    /// <summary>
    /// Android side of the BLE layer: tracks one ConnectionRecord per device address and keeps
    /// the GATT handle opened per address so a disconnect can reach it.
    /// </summary>
    internal class BluetoothImplementationAndroid : BluetoothImplementationBase
    {
        private readonly BluetoothPairing _pairing;
        private readonly Java.Util.UUID _serviceUuid;
        private readonly Java.Util.UUID _characteristicModbusUuid;
        private readonly Java.Util.UUID _characteristicStateUuid;
        private readonly Android.App.Activity _activity;
        /// <summary>
        /// Keyed by device address; each connect closes the earlier handles for that device and
        /// stores the new one.
        /// </summary>
        private readonly Dictionary<string, IList<BluetoothGatt>> _listOfgatts;


        /// <summary>
        /// Requires a non-null activity, because it is the Context for ConnectGatt and the host for
        /// the pairing receivers. An IBluetoothService keyed by TD400.TypeId must be registered in
        /// MainActivity.Container, since its UUID strings are read here.
        /// </summary>
        public BluetoothImplementationAndroid(IBluetoothNotification notification, Activities.MainActivity activity) : base(notification)
        {
            _activity = activity;
            _pairing = new BluetoothPairing();
            // Handlers are attached before Init registers the broadcast receivers, so no
            // bond-state broadcast arrives without a subscriber.
            _pairing.DevicePaired += OnDevicePaired;
            _pairing.DeviceUnpaired += OnDeviceUnpaired;
            _pairing.Init(BluetoothNofication, _activity);

            // DefaultAdapter is null on hardware without Bluetooth; then no records are seeded and
            // construction continues.
            var adapter = BluetoothAdapter.DefaultAdapter;
            if (adapter != null)
            {
                var bondedDevices = adapter.BondedDevices;
                if (bondedDevices != null)
                {
                    // Only LE-type bonds become records; bonded devices of other types are
                    // skipped.
                    bondedDevices.Where(device => device.Type == BluetoothDeviceType.Le).Select(x => new BluetoothItem(x.Name, x.Address) { Device = x }).ForEach(x =>
                    {
                        // The update function returns the existing record unchanged, so a record
                        // already present for the address keeps its state.
                        ConnectionRecords.AddOrUpdate(x.Address, k => ConnectionRecord.Create(x, ConnectionState.Disconnected), (k, v) => v);
                    });
                }
            }

            notification.DeviceListProvider = this;

            var bluetoothService = Activities.MainActivity.Container.ResolveKeyed<IBluetoothService>(Siemens.Automation.PMC.Device.TD400.TD400.TypeId);
            // UUID.FromString throws on a malformed string, so an invalid service or
            // characteristic UUID stops construction.
            _serviceUuid = Java.Util.UUID.FromString(bluetoothService.Uuid);
            _characteristicModbusUuid = Java.Util.UUID.FromString(bluetoothService.GetCharacteristicUuid("ModbusData"));
            _characteristicStateUuid = Java.Util.UUID.FromString(bluetoothService.GetCharacteristicUuid("Status"));

            _listOfgatts = new Dictionary<string, IList<BluetoothGatt>>();
        }

        protected override bool InitConnect(IBluetoothDevice device)
        {
            Logger.Debug($"Connect request to {device.Name}");
            // Returns false when no activity is available, because ConnectImpl passes it as the
            // Context to ConnectGatt.
            return _activity != null;
        }

        public override void ConnectImpl(ConnectionRecord rec, IBluetoothDevice device)
        {
            if (device is BluetoothItem deviceItem)
            {
                // Must run before ConnectGatt, which takes rec.GattCallback as its callback.
                CreateGattCallback(rec, deviceItem);

                // With autoConnect false, Android makes a direct connection attempt. The handle
                // comes back at once, and connection results arrive through the callback.
                deviceItem.Gatt = deviceItem.Device.ConnectGatt(_activity, false, rec.GattCallback as BluetoothGattCallback);
                // Handles from earlier connects to this address are closed first, so only the
                // current one stays open for DisconnectImpl.
                if (_listOfgatts.TryGetValue(deviceItem.Address, out IList<BluetoothGatt> gatts))
                {
                    // Example: a second connect to the same address closes the first handle, and
                    // afterwards the list holds only the new one.
                    foreach (var oldGatt in gatts)
                    {
                        oldGatt.Close();
                    }
                    gatts.Clear();
                    gatts.Add(deviceItem.Gatt);

                }
                else
                {
                    _listOfgatts[deviceItem.Address] = new List<BluetoothGatt> {deviceItem.Gatt};
                }
                return;
            }

            // A device that is not a BluetoothItem cannot be connected here, so the pending
            // connection task completes as Disconnected and any awaiting caller gets a result.
            rec.ConnectionTaskCompletionSource.SetResult(ConnectionState.Disconnected);
        }


        public override void DisconnectImpl(ConnectionRecord rec, IBluetoothDevice device)
        {
            var deviceItem = (BluetoothItem)device;
            CreateGattCallback(rec, deviceItem);

            // Requires an earlier ConnectImpl for this address, or the indexer throws
            // KeyNotFoundException. The handles are only disconnected here; the next ConnectImpl
            // closes them.
            foreach (var gatt in _listOfgatts[deviceItem.Address])
            {
                gatt.Disconnect();
            }
        }


        public override bool PairingImpl(IBluetoothDevice device)
        {
            BluetoothItem item = (BluetoothItem) device;
            // Only starts bonding; the outcome arrives later as a bond-state broadcast handled in
            // BluetoothPairing.
            return _pairing.StartPairing(item);
        }
        private void OnDevicePaired(EventArgs<string> eventArgs)
        {
            // A device bonded without a record gets a new Disconnected record, so the Pairing
            // branch below does not run for it.
            var rec = ConnectionRecords.GetOrAdd(eventArgs.Value, k =>
            {
                var device = BluetoothAdapter.DefaultAdapter.BondedDevices.FirstOrDefault(x => x.Address == eventArgs.Value);
                return ConnectionRecord.Create(new BluetoothItem(device.Name, device.Address) { Device = device }, ConnectionState.Disconnected);
            });

            // Only a record in the Pairing state moves to Paired and completes its task; records
            // in other states are left as they are.
            if (rec.ConnectionState == ConnectionState.Pairing) {

                ConnectionRecords.AddOrUpdate(eventArgs.Value, k => rec, (x, y) =>
                {
                    y.ConnectionState = ConnectionState.Paired;
                    var device = BluetoothAdapter.DefaultAdapter.BondedDevices.FirstOrDefault(x1 => x1.Address == eventArgs.Value);
                    // Refreshes the name from the adapter's bonded list; the name becomes null if
                    // the address is no longer listed.
                    y.Device.Name = device?.Name;
                    return y;
                });

                // SetResult throws on a task that is already complete, so this check skips records
                // whose task has finished.
                if (!rec.ConnectionTaskCompletionSource.Task.IsCompleted)
                {
                    rec.ConnectionTaskCompletionSource.SetResult(ConnectionState.Paired);
                }
            }
        }

        private void OnDeviceUnpaired(EventArgs<string> eventArgs)
        {
            // Unknown addresses are ignored; a known record becomes Disconnected whatever its
            // previous state was.
            if (ConnectionRecords.TryGetValue(eventArgs.Value, out var rec))
            {
                ConnectionRecords.AddOrUpdate(eventArgs.Value, k => rec, (x, y) =>
                {
                    y.ConnectionState = ConnectionState.Disconnected;
                    return y;
                });
                if (!rec.ConnectionTaskCompletionSource.Task.IsCompleted)
                {
                    rec.ConnectionTaskCompletionSource.SetResult(ConnectionState.Disconnected);
                }
            }
        }

        public override IEnumerable<IBluetoothDevice> GetPairedDevices()
        {
            // BondedDevices is read once, and that one snapshot feeds both the refresh loop and
            // the filter below.
            var bondedDevices = BluetoothAdapter.DefaultAdapter.BondedDevices;
            foreach (var td400Device in bondedDevices.Where(x => x.Type == BluetoothDeviceType.Le))
            {
                // A new LE bond gets a Disconnected record; an existing record keeps its state and
                // only takes the current name.
                ConnectionRecords.AddOrUpdate(td400Device.Address, k => ConnectionRecord.Create(new BluetoothItem(td400Device.Name, td400Device.Address) { Device = td400Device }, ConnectionState.Disconnected),
                    (x, y) =>
                    {
                        y.Device.Name = td400Device?.Name;
                        return y;
                    });
            }
            // Records for devices that are no longer bonded stay in ConnectionRecords but are
            // filtered out here. Where is lazy, so the filter runs when the caller enumerates the
            // result.
            return ConnectionRecords.Where(x => bondedDevices.Any(y => x.Value?.Device.Address == y.Address && y.Type == BluetoothDeviceType.Le)).Select(x => x.Value?.Device);
        }

        protected override Autofac.IContainer Container =>
            Activities.MainActivity.Container;

        /// <summary>
        /// A logger is fetched on every access of this property.
        /// </summary>
        protected override Siemens.Automation.PMC.Core.Logging.ILog Logger =>
            Siemens.Automation.PMC.Core.Logging.Log.GetLogger(typeof(BluetoothImplementationAndroid), "");

        protected override IBluetoothCallback CreateBluetoothCallback(BluetoothItemBase bluetoothItem)
        {
            return new BluetoothGattCallback(bluetoothItem as BluetoothItem, _serviceUuid, BluetoothNofication);
        }

        public override IBluetoothScanner GetBluetoothScanner()
        {
            // Each call builds a new scanner and replaces the one held in Scanner.
            return Scanner = new BluetoothScanner();
        }

        protected override byte[] GetCharacteristicValue(BluetoothItemBase bluetoothItem, string characteristicUuid)
        {
            // Returns null when the service or characteristic is missing. GetValue gives the value
            // stored on the characteristic object, which reads and notifications update, without
            // contacting the device.
            BluetoothGattService bluetoothGattService = (bluetoothItem as BluetoothItem)?.Gatt.GetService(Java.Util.UUID.FromString(ServiceUuid));
            var characteristic = bluetoothGattService?.GetCharacteristic(Java.Util.UUID.FromString(characteristicUuid));
            return characteristic?.GetValue();
        }

        protected override bool SendModbusRequest(BluetoothItemBase bluetoothItem, byte[] request)
        {
            if (Logger.IsDebugEnabled)
            {
                // Each request byte is logged as two hex digits, and the string is only built when
                // debug logging is on.
                Logger.Debug("Send request [" + request.Select(x => x.ToString("X2")).ToString(",") + "]");
            }

            BluetoothItem deviceItem = bluetoothItem as BluetoothItem;
            BluetoothGattService bluetoothGattService = deviceItem?.Gatt.GetService(_serviceUuid);
            var characteristic = bluetoothGattService?.GetCharacteristic(_characteristicModbusUuid);
            if (characteristic != null)
            {
                // A failed SetValue is only reported; the write below still goes ahead.
                if (!characteristic.SetValue(request))
                {
                    Console.WriteLine("Failed to set value");
                }

            }
            // WriteCharacteristic only queues the write. False means Android refused it, for
            // example while another GATT operation is still pending.
            if (deviceItem != null && !deviceItem.Gatt.WriteCharacteristic(characteristic))
            {
                Logger.Debug("Failed to send request!");
                return false;
            }
            return true;
        }

        protected override void GetModbusData(BluetoothItemBase bluetoothItem)
        {
            if (bluetoothItem is BluetoothItem deviceItem)
            {
                var characteristic = deviceItem.Gatt.GetService(_serviceUuid).GetCharacteristic(_characteristicModbusUuid);
                // ReadCharacteristic is asynchronous, so the value reaches the GATT callback
                // rather than this method.
                if (!deviceItem.Gatt.ReadCharacteristic(characteristic))
                {
                    Console.WriteLine("Failed to read characteristic");
                }

            }
        }


        protected override bool EnableCharacteristicNotification(BluetoothItemBase bluetoothItem)
        {
            var deviceItem = bluetoothItem as BluetoothItem;
            // Enabling notifications takes three steps: setting the local flag, setting the
            // descriptor value and writing that descriptor to the device. A false result from any
            // step returns false.
            var characteristic = deviceItem.Gatt.GetService(_serviceUuid).GetCharacteristic(_characteristicStateUuid);
            if (!deviceItem.Gatt.SetCharacteristicNotification(characteristic, true))
            {
                return false;
            }

            // Assumes the first descriptor of the status characteristic is the one that enables
            // notifications; First throws if there is none.
            var descriptor = characteristic.Descriptors.First();
            if (!descriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray()))
            {
                return false;
            }
            // The write is asynchronous, so true means it was queued, not that the device accepted
            // it.
            if (!deviceItem.Gatt.WriteDescriptor(descriptor))
            {
                return false;
            }
            return true;
        }
        
        private void AddConnectionRecord(BluetoothItem x)
        {
            // Adds a Disconnected record for the address; an existing record is kept unchanged.
            ConnectionRecords.AddOrUpdate(x.Address, k => ConnectionRecord.Create(x, ConnectionState.Disconnected), (k, v) => v);
        }
    }
}
