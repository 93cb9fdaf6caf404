/*
 * Turns Android GATT callbacks into events that carry the single BluetoothItem given at
 * construction, and reports connection changes to the notification sink. A link-level connect only
 * starts service discovery. The item counts as connected only once discovery succeeds and the
 * expected service UUID is found. A disconnect closes the GATT handle, marks the item
 * disconnected, raises Disconnected, then notifies. Reads, notifications and successful descriptor
 * writes each raise an event holding only the item, not the characteristic or descriptor data.
 */
using System;
using Android.Bluetooth;
using Android.Runtime;
using Java.Util;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Core;
using SentronA.ViewModels;

namespace SentronA.Bluetooth
{
    public class BluetoothGattCallback : Android.Bluetooth.BluetoothGattCallback, IBluetoothCallback
    {
        #region field

        private readonly global::SentronA.ViewModels.BluetoothItem _device;
        private readonly UUID _serviceUuid;
        private readonly IBluetoothNotification _notification;
        #endregion

        #region event

        public event Action<EventArgs<BluetoothItemBase>> Connected;

        public event Action<EventArgs<BluetoothItemBase>> Disconnected;

        public event Action<EventArgs<BluetoothItemBase>> UnknownTypeDetected;

        public event Action<EventArgs<BluetoothItemBase>> DescriptorChanged;

        public event Action<EventArgs<BluetoothItemBase>> CharacteristicChangeReceived;

        public event Action<EventArgs<BluetoothItemBase>> ReadResponseReceived;
        #endregion

        #region method

        public BluetoothGattCallback(global::SentronA.ViewModels.BluetoothItem device, UUID serviceUuid, IBluetoothNotification notification)
        {
            _device = device;
            _serviceUuid = serviceUuid;
            _notification = notification;
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, [GeneratedEnum] GattStatus status, [GeneratedEnum] ProfileState newState)
        {
            // Discovery starts only while the item is not yet marked connected, so a repeated
            // Connected state does not rediscover. The item is set connected later, in
            // OnServicesDiscovered.
            if (newState == ProfileState.Connected && ((Siemens.Automation.PMC.Com.Bluetooth.IBluetoothDevice)_device).IsConnected == false)
            {
                gatt.DiscoverServices();
            }

            if (newState == ProfileState.Disconnected)
            {
                // Close releases the GATT handle, so that handle cannot be used again for this
                // link.
                gatt.Close();
                _device.SetConnected(false);
                Disconnected?.Invoke(new EventArgs<BluetoothItemBase>(_device));
                _notification.OnDeviceConnectionStateChanged(_device);
            }
        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, [GeneratedEnum] GattStatus status)
        {
            BluetoothGattService service = gatt.GetService(_serviceUuid);

            // A failed discovery and a missing service are handled alike. UnknownTypeDetected is
            // raised and the link is dropped, and the resulting Disconnected state runs the
            // cleanup in OnConnectionStateChange.
            if (status == GattStatus.Success && service != null)
            {
                _device.SetConnected(true);
                Connected?.Invoke(new EventArgs<BluetoothItemBase>(_device));
                _notification.OnDeviceConnectionStateChanged(_device);
                return;
            }

            UnknownTypeDetected?.Invoke(new EventArgs<BluetoothItemBase>(_device));
            gatt.Disconnect();
        }


        /// <summary>
        /// The status is ignored, so a failed read still raises ReadResponseReceived.
        /// </summary>
        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status)
        {
            ReadResponseReceived?.Invoke(new EventArgs<BluetoothItemBase>(_device));
        }

        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            CharacteristicChangeReceived?.Invoke(new EventArgs<BluetoothItemBase>(_device));
        }

        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status)
        {
            // A failed descriptor write raises no event at all.
            if (status == GattStatus.Success)
            {
                DescriptorChanged?.Invoke(new EventArgs<BluetoothItemBase>(_device));
            }
        }
        #endregion
    }
}
