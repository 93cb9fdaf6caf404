/*
 * Maps fixed characteristic names to UUIDs for the service whose UUID is exposed by Uuid. The
 * static constructor copies the static table into a concurrent dictionary once per process, and
 * every instance shares it.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Siemens.Automation.PMC.Com.Bluetooth;

namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    public class BluetoothService : IBluetoothService
    {
        #region field

        static IDictionary<string, string> _dic = new Dictionary<string, string>
        {
            {"Status", "39108766-73c0-11e8-adc0-fa7ae01bbebc"},
            {"ModbusData", "39108216-73c0-11e8-adc0-fa7ae01bbebc"}
        };

        static ConcurrentDictionary<string, string> _characteristics;

        #endregion

        #region constructor
        static BluetoothService()
        {
            _characteristics = new ConcurrentDictionary<string, string>();

            foreach (var pair in _dic)
            {
                // AddOrUpdate stores the pair's value whether or not the key already exists.
                _characteristics.AddOrUpdate(pair.Key, k => pair.Value, (k, v) => pair.Value);
            }
        }

        #endregion

        #region properties
        public string Uuid => "39107fa0-73c0-11e8-adc0-fa7ae01bbebc";
        #endregion

        #region methods

        public string GetCharacteristicUuid(string name)
        {
            // An unknown name returns null. A null name makes ConcurrentDictionary.TryGetValue
            // throw ArgumentNullException.
            if (_characteristics.TryGetValue(name, out string value)) return value;

            return null;
        }

        public IEnumerable<string> CharacteristicNames { get; }

        #endregion
    }
}
