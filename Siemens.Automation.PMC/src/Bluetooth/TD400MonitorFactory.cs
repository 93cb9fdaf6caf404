/*
 * Keeps one TD400Monitor per Bluetooth address in a concurrent dictionary and creates each monitor
 * on first request by building a TD400 device with a Bluetooth communication interface. The
 * constructor subscribes to connection and adapter-state notifications. When a device connects its
 * monitor is started with retries, when it disconnects the monitor is stopped, and any adapter
 * state change stops every monitor. Monitor events are re-raised as the factory's own events, so
 * callers subscribe once here instead of once per monitor. IsTD400ConnectedAsync,
 * IsBreakerConnectedAsync and GetConnectedBreaker only look up monitors already stored.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using TD400Device = Siemens.Automation.PMC.Device.TD400.TD400;

namespace Siemens.Automation.PMC.Bluetooth
{
    public class TD400MonitorFactory
    {
        private readonly IDeviceFactory _deviceFactory;
        private readonly IBluetoothNotification _bleNotification;
        /// <summary>
        /// Keyed by Bluetooth address; this class only adds entries and never removes them.
        /// </summary>
        private readonly ConcurrentDictionary<string, TD400Monitor> _td400Monitors = new ConcurrentDictionary<string, TD400Monitor>();

        public event Action<EventArgs<TD400Monitor>> TD400ConnectionStateChanged;
        /// <summary>
        /// Raised with an empty EventArgs when any monitor reports a breaker change; the monitor's
        /// payload is not passed on.
        /// </summary>
        public event Action<System.EventArgs> BreakerStateChanged;

        public TD400MonitorFactory(IDeviceFactory deviceFactory, IBluetoothNotification notification)
        {
            _deviceFactory = deviceFactory;
            _bleNotification = notification;
            // These two handlers drive monitor start and stop; see OnDeviceConnectionStateChanged
            // and OnBluetoothStateChanged below.
            _bleNotification.DeviceConnectionStateChanged += OnDeviceConnectionStateChanged;
            _bleNotification.BluetoothStateChanged += OnBluetoothStateChanged;
        }

        public async Task<TD400Monitor> GetAsync(IBluetoothDevice bluetoothDevice)
        {
            TD400Monitor monitor = null;
            // This check only avoids building a device when a monitor already exists. Two
            // concurrent calls for a new address can both build one, and GetOrAdd below returns
            // whichever was stored first to both callers.
            if (!_td400Monitors.ContainsKey(bluetoothDevice.Address))
            {
                var tdDevice = _deviceFactory.GetDevice(TD400Device.TypeId);
                // The com interface is set inside the change scope opened by Begin and passed to
                // Using.Async.
                await Using.Async(((IProjectItem)tdDevice).Changes().Begin(), async () =>
                {
                    var dataProvider = new BluetoothComInterfaceDataProvider
                    {
                        BluetoothAddress = bluetoothDevice.Address,
                        BluetoothName = bluetoothDevice.Name
                    };
                    // The interface is created for the TD400 type over Bluetooth and carries the
                    // device's address and name.
                    var comInterface = _deviceFactory.GetComInterfaceFactory().Create(TD400Device.TypeId, DeviceInterfaceId.Bluetooth, dataProvider);
                    await tdDevice.SetComInterfaceAsync(comInterface).ConfigureAwait(false);
                }).ConfigureAwait(false);

                monitor = new TD400Monitor(tdDevice, _deviceFactory);
                monitor.TD400ConnectionStateChanged += MonitorTD400ConnectionStateChanged;
                monitor.BreakerChangedEvent += MonitorOnBreakerChangedEvent;
            }

            // If the address was already stored, monitor is still null here and GetOrAdd returns
            // the existing entry without calling the lambda.
            return _td400Monitors.GetOrAdd(bluetoothDevice.Address, v => monitor);
        }

        public async Task<TD400Monitor> GetAsync(IDevice device)
        {
            IBluetoothDevice bluetoothDevice = null;
            // A com interface that is not Bluetooth becomes null through the as cast, and the
            // method then returns null.
            var comInterface = await device.GetComInterfaceAsync().ConfigureAwait(false) as IBluetoothComInterface;
            if (comInterface != null)
            {
                bluetoothDevice = await comInterface.GetBluetoothDeviceAsync().ConfigureAwait(false);
            }

            if (bluetoothDevice == null)
            {
                return null;
            }

            return await GetAsync(bluetoothDevice).ConfigureAwait(false);
        }

        public async Task<bool> IsTD400ConnectedAsync(IDevice device)
        {
            var address = await GetAddressAsync(device).ConfigureAwait(false);
            // GetOrAdd with a null factory acts only as a lookup here, because ContainsKey has
            // just confirmed the key exists.
            return address != null && _td400Monitors.ContainsKey(address) && _td400Monitors.GetOrAdd(address, v => null).IsConnected;
        }

        public IDevice GetConnectedBreaker(string serial)
        {
            // Linear scan by serial number; if several monitors match, First returns one in
            // dictionary enumeration order.
            if (_td400Monitors.Any(x => x.Value.CurrentSerialNumber == serial))
            {
                return _td400Monitors.First(x => x.Value.CurrentSerialNumber == serial).Value.BreakerDevice;
            }

            return null;
        }

        public async Task<bool> IsBreakerConnectedAsync(IDevice device, string serial)
        {
            var address = await GetAddressAsync(device).ConfigureAwait(false);
            if (address != null && _td400Monitors.ContainsKey(address))
            {
                var monitor = _td400Monitors.GetOrAdd(address, v => null);
                // True only for a connected monitor whose serial number is non-empty and equals
                // the argument under ordinal, case-sensitive comparison.
                return monitor.IsConnected && monitor.CurrentSerialNumber.IsNotNullOrEmpty() && monitor.CurrentSerialNumber.Equals(serial);
            }

            return false;
        }

        private void MonitorOnBreakerChangedEvent(EventArgs<TD400Monitor.ConnectedBreakerEventArg> eventArgs)
        {
            BreakerStateChanged?.Invoke(new System.EventArgs());
        }

        private void MonitorTD400ConnectionStateChanged(EventArgs<TD400Monitor> eventArgs)
        {
            TD400ConnectionStateChanged?.Invoke(eventArgs);
        }

        /// <summary>
        /// Returns null for a non-Bluetooth com interface or for an unresolved Bluetooth device.
        /// </summary>
        private static async Task<string> GetAddressAsync(IDevice device)
        {
            IBluetoothDevice bluetoothDevice = null;
            var comInterface = await device.GetComInterfaceAsync().ConfigureAwait(false) as IBluetoothComInterface;
            if (comInterface != null)
            {
                bluetoothDevice = await comInterface.GetBluetoothDeviceAsync().ConfigureAwait(false);
            }

            return bluetoothDevice?.Address;
        }

        private void OnBluetoothStateChanged(EventArgs<bool> eventArgs)
        {
            // The enabled flag is ignored, so turning the adapter either on or off stops every
            // monitor.
            foreach (var td400Monitor in _td400Monitors)
            {
                // Each stop runs on the thread pool and is not awaited, so this handler returns
                // before the stops finish.
                Task.Run(() => td400Monitor.Value.StopAsync());
            }
        }

        private async void OnDeviceConnectionStateChanged(EventArgs<IBluetoothDevice> eventArgs)
        {
            // The monitor is fetched or created first, so a connection event for a new address
            // also registers a monitor.
            var monitor = await GetAsync(eventArgs.Value).ConfigureAwait(false);
            if (eventArgs.Value.IsConnected)
            {
                var pairedDevices = _bleNotification?.DeviceListProvider?.GetPairedDevices();
                // Starting is attempted only for devices in the paired list; if the provider or
                // the list is null, a connected device is not started.
                if (pairedDevices != null && pairedDevices.Any(x => x.Address == eventArgs.Value.Address))
                {
                    // Allows up to five StartAsync attempts as retry goes 5, 4, 3, 2, 1. Each
                    // failed attempt blocks the thread for 200 ms, so five failures add about one
                    // second of sleeping.
                    var retry = 5;
                    do
                    {
                        await monitor.StartAsync().ConfigureAwait(false);
                        if (monitor.IsConnected)
                        {
                            break;
                        }

                        Thread.Sleep(200);
                    } while (--retry > 0);
                }
            }
            else
            {
                // A disconnect stops the monitor, which GetAsync above created if none was stored.
                await monitor.StopAsync().ConfigureAwait(false);
            }
        }
    }
}
