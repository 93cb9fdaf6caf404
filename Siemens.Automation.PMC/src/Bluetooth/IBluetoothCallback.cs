/*
 * Declares six Bluetooth callback events: connection, disconnection, unknown type detected,
 * descriptor change, characteristic change and read response. Each one passes the affected
 * BluetoothItemBase to subscribers as the event value.
 */
using Siemens.Automation.PMC.Core;
using System;

namespace Siemens.Automation.PMC.Bluetooth
{
    public interface IBluetoothCallback
    {
        event Action<EventArgs<BluetoothItemBase>> Connected;
        event Action<EventArgs<BluetoothItemBase>> Disconnected;
        event Action<EventArgs<BluetoothItemBase>> UnknownTypeDetected;
        event Action<EventArgs<BluetoothItemBase>> DescriptorChanged;
        event Action<EventArgs<BluetoothItemBase>> CharacteristicChangeReceived;
        event Action<EventArgs<BluetoothItemBase>> ReadResponseReceived;
    }
}
