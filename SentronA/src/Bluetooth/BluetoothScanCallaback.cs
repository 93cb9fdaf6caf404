/*
 * Collects devices from BLE scan results, skipping unnamed devices and addresses already seen, and
 * raises DeviceDiscovered once per new address. Clear resets the list of seen devices, so a later
 * scan reports the same devices again.
 */
using Android.Bluetooth.LE;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Bluetooth;
using SentronA.ViewModels;

namespace SentronA.Bluetooth
{
	public class BluetoothScanCallaback : ScanCallback, IBluetoothScanCallback
	{
		#region zFoundZone ╫
		public event Action<EventArgs<BluetoothItemBase>> DeviceDiscovered;
		#endregion


		#region Fields ╫
		/// <summary>
		/// Key passed to GetManufacturerSpecificData in IsTd400.
		/// </summary>
		private const int SiemensManufactureId = 0x022e;
		
		private const string Td400MlfbPrefix = "3VW90";
		
		private IList<BluetoothItem> _items = new List<BluetoothItem>();
		#endregion

		#region mPublicMethods ╫

		public void Clear()
		{
			_items = new List<BluetoothItem>();
		}
		#endregion

		#region EventHandler ╫

		#region mPublicMethods ╫
		/// <summary>
		/// Handles a scan result.
		/// </summary>
		/// <param name="callbackType">Callback type.</param>
		/// <param name="result">Result.</param>
		public override void OnScanResult(ScanCallbackType callbackType, ScanResult result)
		{
			var device = result.Device;
			if (!string.IsNullOrEmpty(device.Name))
			{
				// Searches the list linearly by address. A device that advertises repeatedly is
				// reported only the first time until Clear runs.
				if (_items.All(x => !x.Address.Equals(device.Address)))
				{
					IsTd400(result);
					var item = new BluetoothItem(device.Name, device.Address) { Device = device };
					_items.Add(item);
					DeviceDiscovered?.Invoke(new EventArgs<BluetoothItemBase>(item));
				}
			}

		}

		private void IsTd400(ScanResult result)
		{
			var data = result.ScanRecord.GetManufacturerSpecificData(SiemensManufactureId);
			if (data == null)
				return; // not a siemens device
			if (data.Length != 19)
				return; // Unexpected size -> no TD400
			// data[0] indicates the device type, 2 = TD400
			if (data[0] != 2) 
				return; // no TD400
			
			// Bytes 1 to 5 of the 19-byte payload are read as ASCII and compared
			// case-insensitively with Td400MlfbPrefix; a match is only logged.
			var mlfb = data.Skip(1).Take(5);
			var mlfbStr = Encoding.ASCII.GetString(mlfb.ToArray());
			if (String.Compare(Td400MlfbPrefix, mlfbStr, StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				Console.WriteLine($"TD400 V1.2 or above identified");
			}
		}

        #endregion
        #endregion
    }
}
