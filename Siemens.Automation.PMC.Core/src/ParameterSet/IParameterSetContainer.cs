/*
 * A disposable project item that holds a device's parameter set. The set is split into channels,
 * commands, data points and properties, with both editable and read-only tags and an expression
 * value provider.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet {
  public interface IParameterSetContainer : IProjectItem, IDisposable, IAsyncDisposable, IServiceProvider {
    /// <summary>
    /// Each of these four collections also has an async getter below.
    /// </summary>
    IParameterSetItemInstances Channels { get; }
    IParameterSetItemInstances Commands { get; }
    IParameterSetItemInstances DataPoints { get; }
    IParameterSetItemInstances Properties { get; }
    Tags Tags { get; }
    Tags ReadOnlyTags { get; }
    IExpressionValueProvider ExpressionValueProvider { get; }

    /// <summary>
    /// There are two separate versions, one for the container and one for its component.
    /// </summary>
    Task<Version> GetVersionAsync();
    Task<Version> GetComponentVersionAsync();
    Task<ParameterSet> GetParameterSetAsync();
    Task<IParameterSetItemInstances> GetChannelsAsync();
    Task<IParameterSetItemInstances> GetCommandsAsync();
    Task<IParameterSetItemInstances> GetDataPointsAsync();
    Task<IParameterSetItemInstances> GetPropertiesAsync();
    Task<IWidgetInstances> GetWidgetsAsync();
    /// <summary>
    /// Variant values are refreshed on request rather than through a property.
    /// </summary>
    Task UpdateVariantValuesAsync();
  }
}
