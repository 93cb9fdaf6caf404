/*
 * A narrow view of a container for dependency evaluation. It offers tags, the interface and
 * gateway parent, channel and item lookup, dropdown lists and a min/max handler. Tag evaluation is
 * inherited from ITagEvaluator.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IParameterSetContainerParameterDependenciesFacade : ITagEvaluator
  {
    Tags Tags { get; }
    Tags ReadOnlyTags { get; }

    Task<IComInterface> GetComInterfaceAsync();
    Task<IDevice> GetGatewayParentAsync();
    Task<IChannel> GetChannelAsync(int sourceId);
    /// <summary>
    /// T must be a reference type, and the item is found by name.
    /// </summary>
    Task<T> GetParameterSetItemAsync<T>(string name) where T : class;
    Task<DropDownList> GetDropDownListAsync(string name);
    IMinMaxValueHandler GetMinMaxValueHandler();
    Task UpdateVariantValuesAsync();
  }
}
