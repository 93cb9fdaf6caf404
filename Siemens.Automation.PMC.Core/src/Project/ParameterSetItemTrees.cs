/*
 * Merges several item trees into one searchable set. Counts are summed over the trees and
 * enumerations concatenate them. Each lookup returns the first non-null match in list order, so
 * earlier trees win on duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
	internal class ParameterSetItemTrees : IParameterSetItemTrees
	{
		private readonly List<ParameterSetItemTree> _itemTrees;

		/// <summary>
		/// Recomputed on every read by summing over the trees, so a tree added later is included.
		/// </summary>
		public int Count => _itemTrees.Sum(x => x.Count);
		public int CountOfCompareIds => _itemTrees.Sum(x => x.CountOfCompareIds);
		public int CountOfUniformNames => _itemTrees.Sum(x => x.CountOfUniformNames);
		public int CountOfMnemonics => _itemTrees.Sum(x => x.CountOfMnemonics);
		public int CountOfSourceIds => _itemTrees.Sum(x => x.CountOfSourceIds);

		internal ParameterSetItemTrees(params ParameterSetItemTree[] itemTrees)
		{
			// Null trees are discarded here, so a category without a tree gives an empty set
			// instead of failing later.
			_itemTrees = itemTrees.Where(x => x != null).ToList();
		}

		IEnumerable<ParameterSetItem> IParameterSetItemTrees.GetAllItems() => GetAllItems();

		internal void Add(ParameterSetItemTree tree)
		{
			_itemTrees.Add(tree);
		}
		internal IEnumerable<ParameterSetItem> GetAllItems()
		{
			return _itemTrees.SelectMany(x => x.GetAllItems());
		}
		public IEnumerable<ParameterSetItem> GetRootItems()
		{
			return _itemTrees.SelectMany(x => x.GetRootItems());
		}
		internal ParameterSetItem Get(string name)
		{
			return _itemTrees.Select(x => x.Get<ParameterSetItem>(name)).FirstOrDefault(x => x != null);
		}
		public ParameterSetItem GetByCompareId(string name)
		{
			return _itemTrees.Select(x => x.GetByCompareId<ParameterSetItem>(name)).FirstOrDefault(x => x != null);
		}
		public ObjectOrArray<ParameterSetItem> GetByUniformName(string name)
		{
			// Tests IsNotEmpty instead of null; if no tree has the name, FirstOrDefault yields the
			// type's default value.
			return _itemTrees.Select(x => x.GetByUniformName(name)).FirstOrDefault(x => x.IsNotEmpty);
		}
		public ParameterSetItem GetByMnemonic(string name)
		{
			return _itemTrees.Select(x => x.GetByMnemonic<ParameterSetItem>(name)).FirstOrDefault(x => x != null);
		}
		public ParameterSetItem GetBySourceId(int sourceId)
		{
			return _itemTrees.Select(x => x.GetBySourceId<ParameterSetItem>(sourceId)).FirstOrDefault(x => x != null);
		}
	}
}
