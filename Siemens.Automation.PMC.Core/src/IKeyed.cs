/*
 * Read-only keyed lookup through an indexer, a get with a default, and a try-get.
 */
namespace Siemens.Automation.PMC.Core
{
	public interface IKeyed<in TKey, TValue>
	{
		TValue this[TKey key] { get; }

		TValue GetValue(TKey key, TValue defaultValue = default(TValue));

		bool TryGetValue(TKey key, out TValue value);
	}
}
