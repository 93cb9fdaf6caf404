/*
 * Extends a communication interface with asynchronous lookup of its Bluetooth device.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Bluetooth
{
	public interface IBluetoothComInterface : IComInterface
	{
		Task<IBluetoothDevice> GetBluetoothDeviceAsync();
	}
}
