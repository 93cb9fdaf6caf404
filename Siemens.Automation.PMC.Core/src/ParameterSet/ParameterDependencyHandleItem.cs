/*
 * Dependency item for a handle rather than a parameter. Its name and pattern are both "Handle."
 * plus the name attribute, which is the key EvaluateSetHandleValue searches for. Construction
 * reads the optional Value child and then calls AddReferences, whose per-name override adds this
 * item to the owning ParameterDependencies.
 */
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal class ParameterDependencyHandleItem : ParameterDependencyItemBase, IParameterDependencyHandleItem
	{
		internal ParameterDependencyHandleValue Value { get; set; }

		internal ParameterDependencyHandleItem(ParameterDependencies parameterDependencies, XElement element)
			: base(parameterDependencies, "Handle." + element.GetAttributeValue<string>("name", ""), "Handle." + element.GetAttributeValue<string>("name", ""), element)
		{
			var nS = Core.ParameterSet.ParameterDependencies.Namespace;
			Value = ParameterDependencyHandleValue.Create(this, element.GetElement(nS + "Value"));

			AddReferences();
		}

		public override async Task EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device, List<string> changedProperties)
		{
			// Base evaluation runs first, then the Value rule when the element had one.
			await base.EvaluateAsync(device, changedProperties).ConfigureAwait(false);

			if (Value != null)
			{
				await Value.EvaluateAsync(device).ConfigureAwait(false);
			}
		}

		public void SetHandleValue(IParameterSetContainerParameterDependenciesFacade device, string value)
		{
			switch (this.Name)
			{
				case ("Handle.Communication.DeviceInterface"):
					break;
			}
		}

		protected override void AddReferences(string name)
		{
			this.ParameterDependencies.AddReference(name, this);
		}

		/// <summary>
		/// Names come only from Value, so an item without a Value child reports none.
		/// </summary>
		protected override IEnumerable<string> GetReferencedNames()
		{
			if (Value != null)
			{
				foreach (var name in Value.GetReferencedNames())
				{
					yield return name;
				}
			}
		}
	}
}
