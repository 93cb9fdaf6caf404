/*
 * Holds a Bluetooth name and address; the write-only storage setter turns a stored address into
 * the form kept in BluetoothAddress.
 */
using Siemens.Automation.PMC.Core.Project;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Core.Com
{
    public class BluetoothComInterfaceDataProvider : IComInterfaceDataProvider
    {
        public string BluetoothName { get; set; }
        public string BluetoothAddress { get; set; }
        public string BluetoothAddressFromStorage
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    BluetoothAddress = "";
                    return;
                }

                // Splits the stored value at each dash, passes the pieces through Reversed and
                // joins them with colons; null or empty input gives an empty address instead.
                IEnumerable<string> reversedValues = value.Split('-').Reversed();
                BluetoothAddress = string.Join(":", reversedValues);
            }
        }
    }
}
