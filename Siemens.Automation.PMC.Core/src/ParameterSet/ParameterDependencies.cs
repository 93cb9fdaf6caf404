/*
 * Loads parameter dependency rules from XML and runs them against a parameter set container.
 * Loading builds handle items from HandleItem elements and one item per matching parameter from
 * Item elements, and items register themselves through AddReference under the names they depend
 * on. EvaluateSetValueAsync starts from one changed property and keeps evaluating registered items
 * until no further names are reported, while AdjustAsync evaluates each property's items once
 * without cascading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal class ParameterDependencies : IParameterDependenciesInternal, IParameterDependencies
	{
		public ParameterDependencies()
		{
		}

		internal static ParameterDependencies Load(string resourceName, Assembly assembly, ParameterSet parameterSet)
		{
			using (var stream = assembly.GetManifestResourceStreamEndsWith(resourceName))
			{
				return Load(XDocument.Load(stream), parameterSet);
			}
		}

		internal static ParameterDependencies Load(string fileName, ParameterSet parameterSet)
		{
			return Load(XDocument.Load(fileName), parameterSet);
		}

		/// <summary>
		/// All load paths end here; items are built against parameterSet so name patterns can be
		/// resolved to concrete parameters.
		/// </summary>
		internal static ParameterDependencies Load(XDocument xml, ParameterSet parameterSet)
		{
			var result = new ParameterDependencies();
			result.LoadFromXDocument(xml, parameterSet);
			return result;
		}

		/// <summary>
		/// Groups items by the name they react to; a name can collect several items, and an item
		/// registered twice is appended twice.
		/// </summary>
		void IParameterDependenciesInternal.AddReference(string namePattern, IParameterDependencyItem item)
		{
			List<IParameterDependencyItem> itemList;

			if (!_setValueReferences.TryGetValue(namePattern, out itemList))
			{
				itemList = new List<IParameterDependencyItem>();
				_setValueReferences.Add(namePattern, itemList);
			}
			itemList.Add(item);
		}

		/// <summary>
		/// Passes null as the changed list, so evaluations started here do not cascade to further
		/// properties.
		/// </summary>
		async Task IParameterDependencies.AdjustAsync(IParameterSetContainer container)
		{
			var properties = await container.GetPropertiesAsync().ConfigureAwait(false);
			var facade = new ParameterSetContainerParameterDependenciesFacade(container);

			foreach (var property in properties.GetAllItems<IProperty>())
			{
				await AdjustAsync(facade, property).ConfigureAwait(false);
			}
		}

		async Task IParameterDependencies.EvaluateSetValueAsync(IParameterSetContainer container, string propertyName)
		{
			var facade = new ParameterSetContainerParameterDependenciesFacade(container);

			// These two names are not looked up as properties; they select the handle items named
			// "Handle." plus the name.
			switch (propertyName)
			{
				case "Communication.DeviceInterface":
				case "GatewayParent":
					await EvaluateSetHandleValue(facade, propertyName).ConfigureAwait(false);
					break;
				default:
					var properties = await container.GetPropertiesAsync().ConfigureAwait(false);

					await EvaluateSetValueAsync(facade, properties.Get<IProperty>(propertyName)).ConfigureAwait(false);
					break;
			}
		}

		private async Task AdjustAsync(IParameterSetContainerParameterDependenciesFacade device, IParameterSetItem property)
		{
			if (property != null)
			{
				List<IParameterDependencyItem> referencedParameters;

				if (_setValueReferences.TryGetValue(property.Name, out referencedParameters))
				{
					foreach (var item in referencedParameters)
					{
						await item.EvaluateAsync(device, null).ConfigureAwait(false);
					}
				}
			}
		}

		private async Task EvaluateSetHandleValue(IParameterSetContainerParameterDependenciesFacade device, string name)
		{
			var handleName = "Handle." + name;

			foreach (var item in _handleItems.Where(x => x.Name == handleName))
			{
				await item.EvaluateAsync(device, null).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Each round evaluates the items registered for the current names and collects whatever
		/// names they add to changedProperties as the next round's input. Example: A changes, an
		/// item registered under A adds "B", so the next round evaluates the items registered under
		/// B; the loop ends when a round adds nothing.
		/// </summary>
		private async Task EvaluateSetValueAsync(IParameterSetContainerParameterDependenciesFacade device, IProperty property)
		{
			string[] changedPropertyNames = new string[] { property.Name };
			List<string> changedProperties = new List<string>();

			do
			{
				foreach (var changedPropertyName in changedPropertyNames)
				{
					List<IParameterDependencyItem> items;

					if (_setValueReferences.TryGetValue(changedPropertyName, out items))
					{
						foreach (var item in items)
						{
							await item.EvaluateAsync(device, changedProperties).ConfigureAwait(false);
						}
					}
				}
				// Distinct stops a name reported by several items from being processed twice in
				// the next round; clearing gives that round an empty list.
				changedPropertyNames = changedProperties.Distinct().ToArray();
				changedProperties.Clear();
			}
			while (changedPropertyNames.Length > 0);
		}

		/// <summary>
		/// XML namespace used to qualify child element lookups such as DropDown and Value.
		/// </summary>
		internal static readonly XNamespace Namespace = "http://www.siemens.com/powerconfig/2015/ParameterDependencies";
		internal static readonly System.Xml.IXmlNamespaceResolver NamespaceR = XmlHelper.GetResolver("ns", Namespace);

		/// <summary>
		/// Non-handle items grouped by their resolved parameter name; the whole dictionary is
		/// replaced at the end of loading.
		/// </summary>
		private Dictionary<string, IParameterDependencyItem[]> _items = new Dictionary<string, IParameterDependencyItem[]>();
		private List<IParameterDependencyItem> _handleItems;

		/// <summary>
		/// Used by evaluation: parameter name to the items to re-evaluate when that name changes.
		/// </summary>
		private readonly Dictionary<string, List<IParameterDependencyItem>> _setValueReferences = new Dictionary<string, List<IParameterDependencyItem>>();

		private void LoadFromXDocument(XDocument xml, ParameterSet parameterSet)
		{
			var items = new List<IParameterDependencyItem>(128);
			var handleItems = new List<IParameterDependencyItem>(16);

			// Items are gathered into local lists and assigned to the fields only after the whole
			// document has been read.
			LoadFromXDocument(xml, parameterSet, handleItems, items);
			_handleItems = handleItems;
			_items = items.GroupBy(x => x.Name).ToDictionary(x => x.Key, x => x.ToArray());
		}

		private void LoadFromXDocument(XDocument xml, ParameterSet parameterSet, List<IParameterDependencyItem> handleItems, List<IParameterDependencyItem> items)
		{
			// Only direct children of the root element are read; elements other than HandleItem
			// and Item are ignored.
			foreach (var element in xml.Elements().First().Elements())
			{
				switch (element.Name.LocalName)
				{
					case "HandleItem":
						handleItems.Add(new ParameterDependencyHandleItem(this, element));
						break;

					case "Item":
						// The name attribute may list alternatives separated by "||"; each is
						// handled on its own, so one element can produce items for several
						// parameters.
						foreach (var name in element.GetAttributeValue("name", "").Split(new string[] { "||" }, StringSplitOptions.None))
						{
							var item = parameterSet.PropertyTree.Get<ParameterSetItem>(name);

							if (item != null)
							{
								items.Add(new ParameterDependencyItem(this, name, name, element));
							}
							else
							{
								// A name with no exact match is treated as a regular expression
								// over the whole parameter name; e.g. "Ch\d+\.Mode" yields one
								// item each for "Ch1.Mode" and "Ch2.Mode", each keeping the
								// pattern. No match yields no item.
								var pattern = new System.Text.RegularExpressions.Regex("^" + name + "$");

								items.AddRange(parameterSet.PropertyTree.GetAllItems().Where(x => pattern.IsMatch(x.Name)).Select(x => new ParameterDependencyItem(this, name, x.Name, element)));
							}
						}
						break;
				}
			}
		}
	}
}
