/*
 * Hands out one shared Modbus-over-Bluetooth communication per device address, wrapping it in a
 * new reference-counting object that uses the injected clock on every call. The shared instance is
 * built from a new BluetoothClient and a task queue from the injected delegate. Its exit callback
 * removes it from the cache, so the next request for that address builds a fresh one.
 */
using System;
using System.Collections.Concurrent;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Com.Modbus;

namespace Siemens.Automation.PMC.Com.Bluetooth
{
	public class BluetoothCommunicationFactory : IBluetoothCommunicationFactory
	{
		private readonly ConcurrentDictionary<string, CommunicationModbusTcpRtu> _bluetoothNodes =
			new ConcurrentDictionary<string, CommunicationModbusTcpRtu>();

		private readonly ICommunicationFeatureFactory _featureFactory;
		private readonly IClock _clock;
		private readonly Func<ITaskQueue> _taskQueueFactory;
		private readonly IBluetoothImplementation _implementation;

		public BluetoothCommunicationFactory(IClock clock, Func<ITaskQueue> taskQueueFactory,
			ICommunicationFeatureFactory featureFactory, IBluetoothImplementation implementation, Action onDispose = null)
		{
			_clock = clock;
			_taskQueueFactory = taskQueueFactory;
			_featureFactory = featureFactory;
			_implementation = implementation;
		}

		ICommunication IBluetoothCommunicationFactory.Create(IBluetoothDevice device)
		{
			// The update delegate returns the existing value unchanged, so a second Create for the
			// same address reuses the cached connection.
			var connection = _bluetoothNodes.AddOrUpdate(device.Address, k => new CommunicationModbusTcpRtu(_featureFactory,
				new BluetoothClient(device, _implementation),
				_taskQueueFactory(),
				isCleanExit =>
				{
					_bluetoothNodes.TryRemove(device.Address, out _);
				}), (k, v) => v);

			return new CommunicationRefCounter(_clock, connection);
		}
	}
}
