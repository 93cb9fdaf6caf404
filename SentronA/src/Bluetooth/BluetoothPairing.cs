/*
 * Receives Android broadcasts for bond-state changes and adapter on/off changes. It passes each
 * one on both as DevicePaired or DeviceUnpaired events and as calls on the IBluetoothNotification.
 * Init must run before anything arrives, since it stores the notification and registers this
 * receiver on the activity; Release unregisters it.
 */
using System;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Core;
using SentronA.ViewModels;

namespace SentronA.Bluetooth
{
    internal class BluetoothPairing : BroadcastReceiver
    {
        private IBluetoothNotification _notification;
        private Activity _activity;

        internal event Action<EventArgs<string>> DevicePaired;
        internal event Action<EventArgs<string>> DeviceUnpaired;

        internal void Init(IBluetoothNotification notification, Activity activity)
        {
            _notification = notification;
            _activity = activity;
            // One receiver is registered under two filters, and a single UnregisterReceiver call
            // removes both.
            _activity.RegisterReceiver(this, new IntentFilter(BluetoothDevice.ActionBondStateChanged));
            _activity.RegisterReceiver(this, new IntentFilter(BluetoothAdapter.ActionStateChanged));

        }

        internal void Release()
        {
            try
            {
                // UnregisterReceiver throws when the receiver is not registered, for example on a
                // second Release; that exception is swallowed.
                _activity?.UnregisterReceiver(this);
            }
            catch (Exception)
            {
                //ignore
            }
        }


        internal bool StartPairing(BluetoothItem device)
        {
            // CreateBond only starts bonding, and false means it could not start. The result comes
            // back as a bond-state broadcast in OnReceive.
            if (!device.Device.CreateBond())
                return false;
            return true;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // The action is matched as a substring. The bond action contains
            // action.BOND_STATE_CHANGED but not action.STATE_CHANGED, so each broadcast reaches
            // only its own branch.
            if (intent.Action.Contains("action.BOND_STATE_CHANGED"))
            {
                BluetoothDevice device = (BluetoothDevice)intent.GetParcelableExtra(BluetoothDevice.ExtraDevice);
                // Yields -1 when the extra is missing, which matches no Bond value.
                var bondState = intent.GetIntExtra(BluetoothDevice.ExtraBondState, -1);
                if (bondState == (int)Bond.Bonded)
                {
                    DevicePaired?.Invoke(new EventArgs<string>(device.Address));
                    _notification.OnDevicePairingStateChanged(device.Address);
                }

                if (bondState == (int)Bond.None)
                {
                    // None after Bonding is a failed pairing attempt; None after any other state
                    // is a removed bond.
                    int prevBondState = intent.GetIntExtra(BluetoothDevice.ExtraPreviousBondState, -1);
                    if (prevBondState == (int)Bond.Bonding)
                    {
                        _notification.OnDevicePairingFailed(device.Address);
                    }
                    else
                    {
                        // The event runs before the notification, so the connection record is
                        // already Disconnected when listeners are told.
                        DeviceUnpaired?.Invoke(new EventArgs<string>(device.Address));
                        _notification.OnDevicePairingStateChanged(device.Address);
                    }


                }
            }

            // The state is read from the adapter, not from the intent, so the TurningOn and
            // TurningOff states produce no notification.
            if (intent.Action.Contains("action.STATE_CHANGED") && BluetoothAdapter.DefaultAdapter.State == State.Off)
            {
                _notification.OnBluetoothStateChanged(false);
            }

            if (intent.Action.Contains("action.STATE_CHANGED") && BluetoothAdapter.DefaultAdapter.State == State.On)
            {
                _notification.OnBluetoothStateChanged(true);
            }

        }
    }
}
