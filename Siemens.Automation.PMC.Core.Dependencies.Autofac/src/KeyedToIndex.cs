/*
 * Exposes Autofac's IIndex lookup of keyed registrations through IKeyed, so consumers need not
 * depend on Autofac. AddCoreSupport registers this class as the open generic IKeyed<,>.
 */
using Autofac.Features.Indexed;

namespace Siemens.Automation.PMC.Core.Dependencies.Autofac
{
    public class KeyedToIndex<TKey, TValue> : IKeyed<TKey, TValue>
    {
        private readonly IIndex<TKey, TValue> _index;

        public KeyedToIndex(IIndex<TKey, TValue> index)
        {
            _index = index;
        }

        TValue IKeyed<TKey, TValue>.this[TKey key] => _index[key];

        /// <summary>
        /// Returns defaultValue instead of failing when no registration exists for the key.
        /// </summary>
        TValue IKeyed<TKey, TValue>.GetValue(TKey key, TValue defaultValue)
        {
             return _index.TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <inheritdoc />
        bool IKeyed<TKey, TValue>.TryGetValue(TKey key, out TValue value) =>
            _index.TryGetValue(key, out value);
     }
}
