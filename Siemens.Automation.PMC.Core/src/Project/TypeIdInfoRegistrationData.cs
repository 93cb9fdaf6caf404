/*
 * Describes one type for TypeId.Register: a product name delegate, optional identifiers, resource
 * names for parameter set and dependencies, an optional configure type and method, and a hook run
 * after the set loads.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class TypeIdInfoRegistrationData
    {
        private string[] _productIdentifier;

        public Type? ConfigureType { get; set; }

        public string ConfigureMethodName { get; set; }

        public Func<CultureInfo, string> ProductName { get; set; }

        public string[] ProductIdentifier
        {
            // Filled on first read when nothing was assigned, e.g. ["Project"] for the Project
            // type.
            get => _productIdentifier ??= new[] { ProductName(CultureInfo.InvariantCulture) };
            set => _productIdentifier = value;
        }

        public string? ParameterSetName { get; set; }

        public string? ParameterDependenciesName { get; set; }

        public Func<ParameterSet.ParameterSet, Task>? OnParameterSetLoadedAsync { get; set; }
    }
}
