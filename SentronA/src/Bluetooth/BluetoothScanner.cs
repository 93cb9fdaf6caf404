using Android.Bluetooth;


using Java.Interop;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Device.TD400;

namespace SentronA.Bluetooth
{
    /// <summary>
    /// Wraps the Android LE scanner; discovered devices reach the base class through
    /// OnDeviceDetected.
    /// </summary>
    internal class BluetoothScanner : AbstractBluetoothScannerBase
    {
        private readonly BluetoothScanCallaback _scanReceiver;
        /// <summary>
        /// Initializes a new instance of the <see cref="BluetoothScanner"/> class.
        /// </summary>
        internal BluetoothScanner()
        {
            _scanReceiver = new BluetoothScanCallaback();
            _scanReceiver.DeviceDiscovered += OnDeviceDetected;
        }

        protected override IBluetoothScanCallback ScanReciever
        {
            get { return _scanReceiver; }
        }



        /// <summary>
        ///  Stops the scan.
        /// </summary>
        public override void StopScan()
        {
            // BluetoothLeScanner is null while the adapter is off, so stopping and starting are
            // then skipped.
            var bleScanner = BluetoothAdapter.DefaultAdapter.BluetoothLeScanner;
            bleScanner?.StopScan(_scanReceiver);
        }
        /// <summary>
        /// Starts the scan.
        /// </summary>
        public override void StartScan()
        {
            var bleScanner = BluetoothAdapter.DefaultAdapter.BluetoothLeScanner;
            bleScanner?.StartScan(_scanReceiver);
        }



    }
}
