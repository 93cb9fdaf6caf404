/*
 * Platform Bluetooth operations: connecting, disconnecting, pairing, lookup by name and address,
 * discovery as an observable stream, and a write that returns the device's reply bytes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Com.Bluetooth
{
	public interface IBluetoothImplementation
	{
		Task<ConnectionState> ConnectAsync(IBluetoothDevice device);

		Task DisconnectAsync(IBluetoothDevice device);

		IBluetoothDevice GetBluetoothDevice(string name, string address);

		Task<ConnectionState> PairDeviceAsync(IBluetoothDevice device);

		IObservable<IBluetoothDevice> WhenDiscovered(CancellationToken token);

		Task<byte[]> WriteAsync(IBluetoothDevice device, byte[] request);
	}
}
