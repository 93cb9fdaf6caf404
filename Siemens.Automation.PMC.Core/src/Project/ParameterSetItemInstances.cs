/*
 * Builds and caches live item instances for one category of a parameter set, and creates each
 * instance only when it is first requested. Lookups by name, compare id, uniform name, mnemonic or
 * source id first check their own concurrent index. On a miss they find the matching tree item and
 * call CreateParameterSetItemInstance, which registers the new instance in every index that
 * applies. Enumerations walk the tree items and create instances as a side effect. A composite
 * class puts several such collections behind the same interface and answers from the first one
 * that has a match.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
	public class ParameterSetItemInstances : IParameterSetItemInstancesEdit
	{
		private readonly IParameterSetContainer _container;
		private readonly ParameterSetCategory _parameterSetCategory;
		private readonly ParameterSetItemTrees _itemTrees;
		/// <summary>
		/// Primary cache, keyed case-insensitively by item name; the other dictionaries are
		/// secondary indexes filled at the same moment as this one.
		/// </summary>
		private readonly ConcurrentDictionary<string, IParameterSetItem> _instances;
		private readonly ConcurrentDictionary<string, IParameterSetItem> _compareIds;
		/// <summary>
		/// One uniform name can belong to several items, so values accumulate in an ObjectOrArray
		/// instead of being replaced.
		/// </summary>
		private readonly ConcurrentDictionary<string, ObjectOrArray<IParameterSetItem>> _uniformNames;
		private readonly ConcurrentDictionary<string, IParameterSetItem> _mnemonics;
		private readonly ConcurrentDictionary<int, IParameterSetItem> _sourceIds;

		public ParameterSetCategory Category => _parameterSetCategory;
		public ParameterSetItemInstances(IParameterSetContainer container, ParameterSet.ParameterSet parameterSet, ParameterSetCategory parameterSetCategory)
		{
			_container = container;
			_parameterSetCategory = parameterSetCategory;
			_itemTrees = GetItemTrees(parameterSet, parameterSetCategory);
			// Initial capacities come from the tree counts at construction; trees added later
			// through AddTree still fit, because the dictionaries grow on demand.
			var concurrencyLevel = Environment.ProcessorCount;
			_instances = new ConcurrentDictionary<string, IParameterSetItem>(concurrencyLevel, Prime.GetAlmostSecondNext(_itemTrees.Count), StringComparer.OrdinalIgnoreCase);
			_compareIds = new ConcurrentDictionary<string, IParameterSetItem>(concurrencyLevel, Prime.GetAlmostSecondNext(_itemTrees.CountOfCompareIds), StringComparer.OrdinalIgnoreCase);
			_uniformNames = new ConcurrentDictionary<string, ObjectOrArray<IParameterSetItem>>(concurrencyLevel, Prime.GetAlmostSecondNext(_itemTrees.CountOfUniformNames), StringComparer.OrdinalIgnoreCase);
			_mnemonics = new ConcurrentDictionary<string, IParameterSetItem>(concurrencyLevel, Prime.GetAlmostSecondNext(_itemTrees.CountOfMnemonics), StringComparer.OrdinalIgnoreCase);
			_sourceIds = new ConcurrentDictionary<int, IParameterSetItem>(concurrencyLevel, Prime.GetAlmostSecondNext(_itemTrees.CountOfSourceIds));
		}

		IParameterSetContainer IParameterSetItemInstances.Container => _container;
		/// <summary>
		/// Each tree item is resolved through Get, so enumerating creates and caches any instance
		/// not made yet; items whose instance is not a T are skipped.
		/// </summary>
		IEnumerable<T> IParameterSetItemInstances.GetAllItems<T>()
		{
			foreach (var itemTree in _itemTrees.GetAllItems())
			{
				var item = Get(itemTree.Name) as T;
				if (item != null)
				{
					yield return item;
				}
			}
		}
		IEnumerable<T> IParameterSetItemInstances.GetRootItems<T>()
		{
			foreach (var itemTree in _itemTrees.GetRootItems())
			{
				var item = Get(itemTree.Name) as T;
				if (item != null)
				{
					yield return item;
				}
			}
		}
		T IParameterSetItemInstances.Get<T>(string name)
		{
			return Get(name) as T;
		}
		T IParameterSetItemInstances.GetByCompareId<T>(string compareId)
		{
			if (compareId.IsNullOrEmpty())
			{
				return null;
			}
			IParameterSetItem item;
			// A miss here is not final: the compare id is resolved in the trees and the instance
			// is created by name, which also records it in this index.
			if (!_compareIds.TryGetValue(compareId, out item))
			{
				var itemTree = _itemTrees.GetByCompareId(compareId);
				if (itemTree != null)
				{
					item = CreateParameterSetItemInstance(itemTree.Name);
				}
			}
			return item as T;
		}
		async Task<T> IParameterSetItemInstances.GetByUniformNameAsync<T>(string uniformName)
		{
			if (uniformName.IsNullOrEmpty())
			{
				return null;
			}
			ObjectOrArray<IParameterSetItem> uniformNameItems;
			// Uniform names are appended as items are created, so a cached entry may list only
			// some items; it is rebuilt when any tree item carrying this name has no instance yet.
			if (!_uniformNames.TryGetValue(uniformName, out uniformNameItems) || _itemTrees.GetByUniformName(uniformName).Items.Any(x => !_instances.ContainsKey(x.Name)))
			{
				var uniformNameItemTrees = _itemTrees.GetByUniformName(uniformName);
				foreach (var uniformNameItemTree in uniformNameItemTrees.Items)
				{
					// Called only for its side effect of creating and indexing the instance.
					Get(uniformNameItemTree.Name);
				}
				if (!_uniformNames.TryGetValue(uniformName, out uniformNameItems))
				{
					return null;
				}
			}
			// Preference order: the first item that reports itself supported; if none does, the
			// first item in the list, so a known name still returns something.
			IParameterSetItem firstUniformNameItem = null;
			foreach (var uniformNameItem in uniformNameItems.Items)
			{
				firstUniformNameItem = firstUniformNameItem ?? uniformNameItem;
				if (await uniformNameItem.IsSupportedAsync().ConfigureAwait(false))
				{
					return uniformNameItem as T;
				}
			}
			return firstUniformNameItem as T;
		}
		T IParameterSetItemInstances.GetByMnemonic<T>(string mnemonic)
		{
			if (mnemonic.IsNullOrEmpty())
			{
				return null;
			}
			IParameterSetItem item;
			if (!_mnemonics.TryGetValue(mnemonic, out item))
			{
				var itemTree = _itemTrees.GetByMnemonic(mnemonic);
				if (itemTree != null)
				{
					item = CreateParameterSetItemInstance(itemTree.Name);
				}
			}
			return item as T;
		}
		T IParameterSetItemInstances.GetBySourceId<T>(int sourceId)
		{
			// -1 marks an item without a source id, matching the check in
			// CreateParameterSetItemInstance.
			if (sourceId == -1)
			{
				return null;
			}
			IParameterSetItem item;
			if (!_sourceIds.TryGetValue(sourceId, out item))
			{
				var itemTree = _itemTrees.GetBySourceId(sourceId);
				if (itemTree != null)
				{
					item = CreateParameterSetItemInstance(itemTree.Name);
				}
			}
			return item as T;
		}

		/// <summary>
		/// The new tree's items become reachable to every lookup, since each lookup falls back to
		/// the trees on a cache miss.
		/// </summary>
		void IParameterSetItemInstancesEdit.AddTree(ParameterSetItemTree tree)
		{
			_itemTrees.Add(tree);
		}

		/// <summary>
		/// Returns null when no tree holds the name. TryAdd keeps an existing entry, so when two
		/// items share a compare id, mnemonic or source id, the first one created stays in that
		/// index.
		/// </summary>
		private IParameterSetItem CreateParameterSetItemInstance(string name)
		{
			var itemTree = _itemTrees.Get(name);
			if (itemTree != null)
			{
				var item = CreateParameterSetItemInstance(itemTree);
				_instances.TryAdd(name, item);
				_compareIds.TryAdd(itemTree.CompareId, item);
				var dataPoint = item as IDataPoint;
				if (dataPoint != null && dataPoint.Mnemonic.IsNotNullOrEmpty())
				{
					_mnemonics.TryAdd(dataPoint.Mnemonic, item);
				}
				var dataPointAddress = item as IDataPointAddress;
				if (dataPointAddress != null)
				{
					if (dataPointAddress.SourceId != -1)
					{
						_sourceIds.TryAdd(dataPointAddress.SourceId, item);
					}
					foreach (var uniformName in dataPointAddress.UniformNames)
					{
						// The first item for a name stores a single-object holder; each later item
						// builds a new holder from the existing one plus this item.
						_uniformNames.AddOrUpdate(uniformName, new ObjectOrArray<IParameterSetItem>(item), (k, v) => new ObjectOrArray<IParameterSetItem>(v, item));
					}
				}
				return item;
			}
			return null;
		}
		private IParameterSetItem CreateParameterSetItemInstance(ParameterSetItem item)
		{
			// The new instance is handed this collection.
			return ParameterSetItemInstance.Create(item, this);
		}

		private IParameterSetItem Get(string name)
		{
			if (name.IsNullOrEmpty())
			{
				return null;
			}
			IParameterSetItem item;
			// On a miss the instance is built and indexed; a name no tree knows yields null and
			// nothing is cached, so a repeated lookup searches the trees again.
			if (!_instances.TryGetValue(name, out item))
			{
				item = CreateParameterSetItemInstance(name);
			}
			return item;
		}
		/// <summary>
		/// Each category reads exactly one tree of the parameter set; a null tree is dropped by the
		/// ParameterSetItemTrees constructor, which leaves an empty collection. Any other category
		/// value throws.
		/// </summary>
		private static ParameterSetItemTrees GetItemTrees(ParameterSet.ParameterSet parameterSet, ParameterSetCategory parameterSetCategory)
		{
			switch (parameterSetCategory)
			{
				case ParameterSetCategory.Channels:
					return new ParameterSetItemTrees(parameterSet.ChannelTree);
				case ParameterSetCategory.Cockpits:
					return new ParameterSetItemTrees(parameterSet.CockpitTree);
				case ParameterSetCategory.Commands:
					return new ParameterSetItemTrees(parameterSet.CommandTree);
				case ParameterSetCategory.DeviceCommands:
					return new ParameterSetItemTrees(parameterSet.DeviceCommandTree);
				case ParameterSetCategory.DropDownLists:
					return new ParameterSetItemTrees(parameterSet.DropDownCollectionTree);
				case ParameterSetCategory.Properties:
					return new ParameterSetItemTrees(parameterSet.PropertyTree);
				case ParameterSetCategory.Widgets:
					return new ParameterSetItemTrees(parameterSet.WidgetTree);
			}
			throw new ArgumentOutOfRangeException(nameof(parameterSetCategory));
		}
	}
	/// <summary>
	/// Combines several collections: every lookup asks them in array order and returns the first
	/// non-null result, and enumerations concatenate them in that order.
	/// </summary>
	internal class ParameterSetItemInstancesComposite : IParameterSetItemInstances
	{
		private readonly IParameterSetItemInstances[] _instances;

		public ParameterSetItemInstancesComposite(params IParameterSetItemInstances[] instances)
		{
			_instances = instances;
		}

		/// <summary>
		/// Taken from the first collection; with an empty array, First throws
		/// InvalidOperationException.
		/// </summary>
		IParameterSetContainer IParameterSetItemInstances.Container => _instances.First().Container;
		IEnumerable<T> IParameterSetItemInstances.GetRootItems<T>()
		{
			return _instances.SelectMany(x => x.GetRootItems<T>());
		}
		IEnumerable<T> IParameterSetItemInstances.GetAllItems<T>()
		{
			return _instances.SelectMany(x => x.GetAllItems<T>());
		}
		T IParameterSetItemInstances.Get<T>(string name)
		{
			return _instances.Select(instance => instance.Get<T>(name)).FirstOrDefault(item => item != null);
		}
		T IParameterSetItemInstances.GetByCompareId<T>(string compareId)
		{
			return _instances.Select(instance => instance.GetByCompareId<T>(compareId)).FirstOrDefault(item => item != null);
		}
		async Task<T> IParameterSetItemInstances.GetByUniformNameAsync<T>(string uniformName)
		{
			return await _instances.SelectAsync(async instance => await instance.GetByUniformNameAsync<T>(uniformName).ConfigureAwait(false)).FirstOrDefaultAsync(item => item != null).ConfigureAwait(false);
		}
		T IParameterSetItemInstances.GetByMnemonic<T>(string mnemonic)
		{
			return _instances.Select(instance => instance.GetByMnemonic<T>(mnemonic)).FirstOrDefault(item => item != null);
		}
		T IParameterSetItemInstances.GetBySourceId<T>(int sourceId)
		{
			return _instances.Select(instance => instance.GetBySourceId<T>(sourceId)).FirstOrDefault(item => item != null);
		}

	}
}
