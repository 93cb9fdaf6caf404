/*
 * Load context that carries the parameter set name given at construction and finds other parameter
 * sets by calling GetParameterSet on the type id.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal class DefaultParameterSetLoadContext : IParameterSetLoadContext
	{
		private readonly string _parameterSetName;

		internal DefaultParameterSetLoadContext(string parameterSetName) => _parameterSetName = parameterSetName;

		string IParameterSetLoadContext.ParameterSetName => _parameterSetName;

		ParameterSet IParameterSetLoadContext.GetParameterSet(TypeId typeId) => typeId.GetParameterSet();
	}
}
