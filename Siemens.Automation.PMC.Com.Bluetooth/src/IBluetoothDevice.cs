/*
 * Describes a Bluetooth device by name, address and connection status.
 */
namespace Siemens.Automation.PMC.Com.Bluetooth
{
	public interface IBluetoothDevice
	{
		string Name { get; }

		string Address { get; }

		bool IsConnected { get; }
	}
}
