/*
 * Forwards devices found by a Bluetooth scan to an observer until a cancellation token fires.
 * StartDiscover stores the observer and token, clears the receiver and restarts the scan. Each
 * OnDeviceDetected then either pushes the item to the observer or, once cancellation is requested,
 * stops the scan and completes the observer.
 */
namespace Siemens.Automation.PMC.Bluetooth
{
    using Siemens.Automation.PMC.Com.Bluetooth;
    using Siemens.Automation.PMC.Core;
    using System;
    using System.Threading;

    public abstract class AbstractBluetoothScannerBase : IBluetoothScanner
    {
        #region Fields

        protected abstract IBluetoothScanCallback ScanReciever { get; }

        private IObserver<IBluetoothDevice> _observer;
        private CancellationToken _cancelationToken;

        #endregion Fields

        #region Methods

        public abstract void StopScan();

        public abstract void StartScan();

        public void StartDiscover(IObserver<IBluetoothDevice> observer, CancellationToken token)
        {
            _observer = observer;
            _cancelationToken = token;
            ScanReciever.Clear();
            // The scan is stopped before it is started, so any scan already running is restarted
            // under the new observer and token.
            StopScan();
            StartScan();
        }

        public virtual void Release()
        {
            ScanReciever.DeviceDiscovered -= OnDeviceDetected;
        }

        public void OnDeviceDetected(EventArgs<BluetoothItemBase> eventArgs)
        {
            // Cancellation is checked only when a device arrives, so the observer is not completed
            // until one more discovery comes in after the token fires.
            if (_cancelationToken.IsCancellationRequested)
            {
                StopScan();
                _observer.OnCompleted();
                return;
            }

            // StartDiscover must run first, because _observer is only set there.
            _observer.OnNext(eventArgs.Value);
        }

        #endregion Methods
    }
}
