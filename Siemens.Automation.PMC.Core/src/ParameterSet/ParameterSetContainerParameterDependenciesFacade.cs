/*
 * Adapts a parameter-set container to the narrow interface the dependency classes evaluate
 * against, and to the tag-expression evaluator. Every member is an explicit interface
 * implementation that forwards to the container, so it is reachable only through those interfaces.
 * Each lookup fetches the container's data points, channels, links or parameter set
 * asynchronously, then searches the result by name or source id.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class ParameterSetContainerParameterDependenciesFacade : IParameterSetContainerParameterDependenciesFacade, ITagEvaluator
    {
        private readonly IParameterSetContainer _container;

        public ParameterSetContainerParameterDependenciesFacade(IParameterSetContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// A tag in a tag expression counts as true when the container's Tags collection contains
        /// it, according to ContainsAny.
        /// </summary>
        bool ITagEvaluator.GetValue(string tag)
        {
            return _container.Tags.ContainsAny(tag);
        }

        Project.Tags IParameterSetContainerParameterDependenciesFacade.Tags => _container.Tags;
        Project.Tags IParameterSetContainerParameterDependenciesFacade.ReadOnlyTags => _container.ReadOnlyTags;

        async Task<Project.IComInterface> IParameterSetContainerParameterDependenciesFacade.GetComInterfaceAsync()
        {
            // Only a container that is also a device provides a communication interface; any other
            // container gets null.
            var device = _container as Project.IDevice;
            if (device != null)
            {
                return await device.GetComInterfaceAsync().ConfigureAwait(false);
            }
            return null;
        }

        async Task<Project.IDevice> IParameterSetContainerParameterDependenciesFacade.GetGatewayParentAsync()
        {
            // This takes two awaited steps: the container's links are fetched first, then asked
            // for their gateway parent device.
            var links = await _container.GetLinksAsync().ConfigureAwait(false);
            return await links.GetGatewayParentAsync().ConfigureAwait(false);
        }

        async Task<IChannel> IParameterSetContainerParameterDependenciesFacade.GetChannelAsync(int sourceId)
        {
            var channels = await _container.GetChannelsAsync().ConfigureAwait(false);
            // The channel is matched by its source id, not by name.
            return channels.GetBySourceId<IChannel>(sourceId);
        }

        async Task<T> IParameterSetContainerParameterDependenciesFacade.GetParameterSetItemAsync<T>(string name)
        {
            var dataPoints = await _container.GetDataPointsAsync().ConfigureAwait(false);
            // The data points are fetched again on every lookup. The dependency classes choose T
            // here to get either properties or data points by name.
            return dataPoints.Get<T>(name);
        }

        async Task<DropDownList> IParameterSetContainerParameterDependenciesFacade.GetDropDownListAsync(string name)
        {
            var parameterSet = await _container.GetParameterSetAsync().ConfigureAwait(false);
            // Drop-down lists are looked up by name in the parameter set's drop-down collection
            // tree, not among the data points.
            return parameterSet.DropDownCollectionTree.Get<DropDownList>(name);
        }

        IMinMaxValueHandler IParameterSetContainerParameterDependenciesFacade.GetMinMaxValueHandler()
        {
            return _container.GetService<IMinMaxValueHandler>();
        }

        async Task IParameterSetContainerParameterDependenciesFacade.UpdateVariantValuesAsync()
        {
            await _container.UpdateVariantValuesAsync().ConfigureAwait(false);
        }
    }
}
