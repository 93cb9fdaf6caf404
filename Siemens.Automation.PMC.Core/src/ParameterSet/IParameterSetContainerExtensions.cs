/*
 * Works on a parameter-set container. It re-evaluates the type's parameter dependencies, either
 * for the whole container or after one property is set. It also fetches the parameter set
 * synchronously and checks whether a named command is supported.
 */
using Siemens.Automation.PMC.Core.Project;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class IParameterSetContainerExtensions
    {
        public static async Task AdjustDependenciesAsync(this IParameterSetContainer container)
        {
            // The dependency definition is looked up by the container's TypeId. A null result
            // means the type has none, and nothing is adjusted.
            var paramDep = await container.TypeId.GetParameterDependenciesAsync();

            if (paramDep != null)
                await paramDep.AdjustAsync(container).ConfigureAwait(false);
        }

        public static async Task AdjustDependenciesAsync(this IParameterSetContainer container, string propertyName)
        {
            var paramDep = await container.TypeId.GetParameterDependenciesAsync();

            // When the type has no dependencies nothing is adjusted, as in the overload
            // above.
            if (paramDep != null)
                await paramDep.EvaluateSetValueAsync(container, propertyName).ConfigureAwait(false);
        }

        public static ParameterSet GetParameterSet(this IParameterSetContainer container)
        {
            // A null container gives null instead of throwing.
            if (container == null)
                return null;

            // Result blocks the calling thread until loading finishes, and it wraps any failure in
            // an AggregateException.
            return container.GetParameterSetAsync().Result;
        }

        public static async Task<bool> IsCommandSupportedAsync(this IParameterSetContainer container, string deviceActionName)
        {
            // Commands are fetched asynchronously, then the named command is looked up and asked
            // whether it is supported.
            var command = (await container.GetCommandsAsync().ConfigureAwait(false)).Get<ICommand>(deviceActionName);

            return await command.IsSupportedAsync().ConfigureAwait(false);
        }
    }
}
