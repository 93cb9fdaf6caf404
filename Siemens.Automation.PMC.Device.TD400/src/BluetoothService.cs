/*
 * Provides the fixed service UUID and a name-to-UUID lookup for the Status and ModbusData
 * characteristics. The static constructor copies them once into a concurrent dictionary shared by
 * all instances.
 */
using Siemens.Automation.PMC.Com.Bluetooth;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Device.TD400
{
	public class BluetoothService : IBluetoothService
	{
		private static readonly IDictionary<string, string> _dic;
		private static readonly ConcurrentDictionary<string, string> _characteristics;

		static BluetoothService()
		{
			_dic = new Dictionary<string, string>
			{
				{ "Status", "39108766-73c0-11e8-adc0-fa7ae01bbebc" },
				{ "ModbusData", "39108216-73c0-11e8-adc0-fa7ae01bbebc" }
			};

			_characteristics = new ConcurrentDictionary<string, string>();
			foreach (var pair in _dic)
			{
				_characteristics.AddOrUpdate(pair.Key, k => pair.Value, (k, v) => pair.Value);
			}
		}

		public string Uuid => "39107fa0-73c0-11e8-adc0-fa7ae01bbebc";

		public string GetCharacteristicUuid(string name)
		{
			// Lookup is case-sensitive, and any name not in the table returns null.
			if (_characteristics.TryGetValue(name, out var uuid)) return uuid;
			return null;
		}

		public IEnumerable<string> CharacteristicNames { get; }
	}
}
