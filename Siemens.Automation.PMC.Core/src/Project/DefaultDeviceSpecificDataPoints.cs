/*
 * Finds a device's connection type property by looking up the ConnectionType compare id among the
 * owner's properties.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project {
  public class DefaultDeviceSpecificDataPoints : IDeviceSpecificDataPoints {
    protected IDevice Owner { get; private set; }

    /// <summary>
    /// Must run before GetConnectionTypeAsync, which reads Owner.
    /// </summary>
    void IDeviceSpecificDataPoints.Init(IDevice owner) {
      Owner = owner;
    }

    async Task<IProperty> IDeviceSpecificDataPoints.GetConnectionTypeAsync() {
      return await GetConnectionTypeAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Subclasses can override this to locate the property differently; Owner must be an
    /// IParameterSetContainer or the cast throws.
    /// </summary>
    protected virtual async Task<IProperty> GetConnectionTypeAsync() {
      var parameterSet = await ((IParameterSetContainer)Owner).GetPropertiesAsync().ConfigureAwait(false);
      return parameterSet.GetByCompareId<IProperty>("ConnectionType");
    }

  }
}
