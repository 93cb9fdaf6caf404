/*
 * Creates an ICommunication for a given Bluetooth device.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Bluetooth
{
	public interface IBluetoothCommunicationFactory
	{
		ICommunication Create(IBluetoothDevice device);

	}
}
