/*
 * Keyed lookup backed by a dictionary and filled through Add, which returns the instance for
 * chaining and throws ArgumentException on a duplicate key. The indexer throws
 * KeyNotFoundException for a missing key, while GetValue returns the supplied default.
 */
using System.Collections.Generic;



namespace Siemens.Automation.PMC.Core
{
    public class Keyed<TKey, TValue> : IKeyed<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _index = new Dictionary<TKey, TValue>();



        TValue IKeyed<TKey, TValue>.this[TKey key]
        {
            get { return _index[key]; }
        }

        TValue IKeyed<TKey, TValue>.GetValue(TKey key, TValue defaultValue)
        {
            if(_index.TryGetValue(key, out var value))
            {
                return value;
            }

            return defaultValue;
        }

        bool IKeyed<TKey, TValue>.TryGetValue(TKey key, out TValue value)
        {
            return _index.TryGetValue(key, out value);
        }

        public Keyed<TKey, TValue> Add(TKey key, TValue value)
        {
            _index.Add(key, value);
            return this;
        }
    }
}
