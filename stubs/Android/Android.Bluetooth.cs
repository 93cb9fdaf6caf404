// Stand-in for the Android platform API: Android.Bluetooth and Android.Bluetooth.LE, over the
// devices AndroidRuntime.BluetoothDevices lists. Written from the app's callers.
//
// A GATT connection is a loopback TCP connection to the device's relay endpoint (the TD400 peer in
// stubs/Devices/Td400Relay.cs). Any service and characteristic the app asks for exists once
// services are discovered. Writing a characteristic sends its value as one relay frame (2-byte
// big-endian length, then the bytes); the reply frame (status u16 little-endian, then the RTU
// reply) becomes the value of the written characteristic (the RTU reply) and of every
// characteristic whose notifications are on (the status), which then notify. GATT callbacks come
// one after the other on a worker thread; bond and adapter-state broadcasts and scan results come
// on the UI thread, as on the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.Bluetooth.LE;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Java.Util;
using Stubs.Platform;

namespace Android.Bluetooth
{
    public enum Bond { None = 10, Bonding = 11, Bonded = 12 }
    public enum State { Off = 10, On = 12 }
    public enum GattStatus { Success = 0 }
    public enum ProfileState { Disconnected = 0, Connected = 2 }
    public enum BluetoothDeviceType { Le = 2 }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        static readonly Dictionary<string, BluetoothDevice> Devices = new();
        readonly BluetoothLeScanner _scanner = new();

        public static BluetoothAdapter DefaultAdapter { get; } = new();
        public bool IsEnabled => AndroidRuntime.BluetoothEnabled;
        public State State => IsEnabled ? State.On : State.Off;
        public bool IsDiscovering => false;
        public bool CancelDiscovery() => true;
        public BluetoothLeScanner BluetoothLeScanner => IsEnabled ? _scanner : null;
        public ICollection<BluetoothDevice> BondedDevices => IsEnabled ? InRange().Where(d => d.Bonded).ToList() : new List<BluetoothDevice>();

        internal static List<BluetoothDevice> InRange()
        {
            lock (Devices)
                return AndroidRuntime.BluetoothDevices.Select(s => Devices.TryGetValue(s.Address, out var d) ? d : Devices[s.Address] = new BluetoothDevice(s)).ToList();
        }
    }

    public sealed class BluetoothDevice : Java.Lang.Object, IParcelable
    {
        public const string ActionBondStateChanged = "android.bluetooth.device.action.BOND_STATE_CHANGED";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
        public const string ExtraBondState = "android.bluetooth.device.extra.BOND_STATE";
        public const string ExtraPreviousBondState = "android.bluetooth.device.extra.PREVIOUS_BOND_STATE";
        internal readonly BluetoothDeviceSetting Setting;
        internal bool Bonded;

        internal BluetoothDevice(BluetoothDeviceSetting setting) { Setting = setting; Bonded = setting.Bonded; }

        public string Address => Setting.Address;
        public string Name => Setting.Name;
        public BluetoothDeviceType Type => BluetoothDeviceType.Le;

        /// <summary>Starts bonding; the user accepts, and the bonded state arrives as a broadcast.</summary>
        public bool CreateBond()
        {
            if (Bonded || !AndroidRuntime.BluetoothEnabled) return false;
            Bonded = true;
            AndroidRuntime.SendBroadcast(new Intent(ActionBondStateChanged).PutExtra(ExtraDevice, this)
                .PutExtra(ExtraBondState, (int)Bond.Bonded).PutExtra(ExtraPreviousBondState, (int)Bond.Bonding));
            return true;
        }

        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            var gatt = new BluetoothGatt(this, callback);
            gatt.Connect();
            return gatt;
        }
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, [GeneratedEnum] GattStatus status, [GeneratedEnum] ProfileState newState) { }
        public virtual void OnServicesDiscovered(BluetoothGatt gatt, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
        public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status) { }
    }

    public sealed class BluetoothGattService : Java.Lang.Object
    {
        internal readonly Dictionary<UUID, BluetoothGattCharacteristic> Characteristics = new();
        public BluetoothGattCharacteristic GetCharacteristic(UUID uuid)
        {
            lock (Characteristics) return Characteristics.TryGetValue(uuid, out var c) ? c : Characteristics[uuid] = new BluetoothGattCharacteristic();
        }
    }

    public sealed class BluetoothGattCharacteristic : Java.Lang.Object
    {
        internal volatile byte[] Value;
        internal bool LocalNotify, Notifying;
        internal BluetoothGattCharacteristic() => Descriptors = new List<BluetoothGattDescriptor> { new(this) };
        public IList<BluetoothGattDescriptor> Descriptors { get; }
        public byte[] GetValue() => Value;
        public bool SetValue(byte[] value) { Value = value; return true; }
    }

    public sealed class BluetoothGattDescriptor : Java.Lang.Object
    {
        internal readonly BluetoothGattCharacteristic Characteristic;
        internal byte[] Value;
        internal BluetoothGattDescriptor(BluetoothGattCharacteristic characteristic) => Characteristic = characteristic;
        public static IList<byte> EnableNotificationValue => new byte[] { 1, 0 };
        public bool SetValue(byte[] value) { Value = value; return true; }
    }

    public sealed class BluetoothGatt : Java.Lang.Object
    {
        const GattStatus Failure = (GattStatus)133;
        readonly BluetoothDevice _device;
        readonly BluetoothGattCallback _callback;
        readonly Dictionary<UUID, BluetoothGattService> _services = new();
        readonly object _lock = new();
        Task _queue = Task.CompletedTask;
        TcpClient _tcp;
        NetworkStream _stream;
        volatile bool _closed, _discovered;
        bool _lost;
        BluetoothGattCharacteristic _written;

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback) { _device = device; _callback = callback; }

        internal void Connect() => Task.Run(async () =>
        {
            try
            {
                if (!AndroidRuntime.BluetoothEnabled) throw new SocketException();
                _tcp = new TcpClient();
                await _tcp.ConnectAsync(_device.Setting.Endpoint);
                _stream = _tcp.GetStream();
            }
            catch (Exception e) when (e is SocketException or ObjectDisposedException)
            {
                Callback(() => _callback.OnConnectionStateChange(this, Failure, ProfileState.Disconnected));
                return;
            }
            Callback(() => _callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Connected));
            await ReadReplies();
        });

        async Task ReadReplies()
        {
            try
            {
                var head = new byte[2];
                while (true)
                {
                    await _stream.ReadExactlyAsync(head);
                    var reply = new byte[head[0] << 8 | head[1]];
                    await _stream.ReadExactlyAsync(reply);
                    if (reply.Length < 2) continue;
                    if (_written != null) _written.Value = reply[2..];
                    List<BluetoothGattCharacteristic> notifying;
                    lock (_services) notifying = _services.Values.SelectMany(s => s.Characteristics.Values).Where(c => c.Notifying).ToList();
                    foreach (var c in notifying)
                    {
                        c.Value = reply[..2];
                        Callback(() => _callback.OnCharacteristicChanged(this, c));
                    }
                }
            }
            catch (Exception e) when (e is IOException or EndOfStreamException or ObjectDisposedException or SocketException) { }
            Lost();
        }

        void Lost()
        {
            lock (_lock) { if (_lost) return; _lost = true; }
            Callback(() => _callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected));
        }

        /// <summary>Runs a callback after the ones before it, on a worker thread; none after Close.</summary>
        void Callback(Action action)
        {
            lock (_lock)
                _queue = _queue.ContinueWith(_ =>
                {
                    if (_closed) return;
                    try { action(); } catch (Exception e) { AndroidRuntime.Report(e); }
                }, TaskScheduler.Default);
        }

        bool Connected => _stream != null && !_lost;

        public bool DiscoverServices()
        {
            if (!Connected) return false;
            Callback(() => { _discovered = true; _callback.OnServicesDiscovered(this, GattStatus.Success); });
            return true;
        }

        public BluetoothGattService GetService(UUID uuid)
        {
            if (!_discovered) return null;
            lock (_services) return _services.TryGetValue(uuid, out var s) ? s : _services[uuid] = new BluetoothGattService();
        }

        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            var value = characteristic?.Value;
            if (!Connected || value == null) return false;
            _written = characteristic;
            var frame = new byte[value.Length + 2];
            frame[0] = (byte)(value.Length >> 8);
            frame[1] = (byte)value.Length;
            value.CopyTo(frame, 2);
            try { lock (_lock) _stream.Write(frame); }
            catch (Exception e) when (e is IOException or ObjectDisposedException) { return false; }
            return true;
        }

        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            if (!Connected || characteristic == null) return false;
            Callback(() => _callback.OnCharacteristicRead(this, characteristic, GattStatus.Success));
            return true;
        }

        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            characteristic.LocalNotify = enable;
            return true;
        }

        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            if (!Connected) return false;
            Callback(() =>
            {
                var c = descriptor.Characteristic;
                c.Notifying = c.LocalNotify && descriptor.Value is [1, 0];
                _callback.OnDescriptorWrite(this, descriptor, GattStatus.Success);
            });
            return true;
        }

        public void Disconnect()
        {
            if (_stream == null) Lost();
            _tcp?.Close();
        }

        public void Close()
        {
            _closed = true;
            _tcp?.Close();
        }
    }
}

namespace Android.Bluetooth.LE
{
    public enum ScanCallbackType { }

    public abstract class ScanCallback : Java.Lang.Object
    {
        public virtual void OnScanResult(ScanCallbackType callbackType, ScanResult result) { }
    }

    public sealed class ScanResult : Java.Lang.Object
    {
        internal ScanResult(BluetoothDevice device) => Device = device;
        public BluetoothDevice Device { get; }
        public ScanRecord ScanRecord { get; } = new();
    }

    public sealed class ScanRecord : Java.Lang.Object
    {
        public byte[] GetManufacturerSpecificData(int manufacturerId) => null;
    }

    /// <summary>Every device in range answers a scan once, shortly after it starts.</summary>
    public sealed class BluetoothLeScanner : Java.Lang.Object
    {
        readonly HashSet<ScanCallback> _scanning = new();

        public void StartScan(ScanCallback callback)
        {
            lock (_scanning) _scanning.Add(callback);
            foreach (var device in BluetoothAdapter.InRange())
                AndroidRuntime.Post(() => { if (IsScanning(callback)) callback.OnScanResult((ScanCallbackType)1, new ScanResult(device)); }, 200);
        }

        public void StopScan(ScanCallback callback) { lock (_scanning) _scanning.Remove(callback); }
        bool IsScanning(ScanCallback callback) { lock (_scanning) return _scanning.Contains(callback); }
    }
}
