/*
 * Declares scanner control: starting and stopping a scan, discovering devices into an observer
 * under a cancellation token, a Release method, and accepting detected items through
 * OnDeviceDetected.
 */
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Logging;
using System;
using System.Reactive;
using System.Threading;

namespace Siemens.Automation.PMC.Bluetooth
{
    public interface IBluetoothScanner
    {
        void StartScan();

        void StopScan();

        void StartDiscover(IObserver<IBluetoothDevice> observer, CancellationToken token);

        void Release();

        void OnDeviceDetected(EventArgs<BluetoothItemBase> eventArgs);
    }
}
