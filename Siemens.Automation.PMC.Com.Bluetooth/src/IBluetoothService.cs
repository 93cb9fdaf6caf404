/*
 * Describes a Bluetooth service by its UUID, with characteristic UUIDs looked up by name.
 */
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Com.Bluetooth
{
	public interface IBluetoothService
	{
		string Uuid { get; }

		IEnumerable<string> CharacteristicNames { get; }

		string GetCharacteristicUuid(string name);
	}
}
