/*
 * Exposes a keyed lookup as IParameterDependenciesFactory: GetAsync hands the TypeId to the
 * injected indexer and returns its task unchanged, so any caching depends on that lookup.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class ParameterDependenciesFactory : IParameterDependenciesFactory
	{
		public ParameterDependenciesFactory(IKeyed<TypeId, Task<IParameterDependencies>> factory)
		{
			_factory = factory;
		}

		Task<IParameterDependencies> IParameterDependenciesFactory.GetAsync(TypeId typeId)
		{
			return _factory[typeId];
		}

		private readonly IKeyed<TypeId, Task<IParameterDependencies>> _factory;
	}
}
