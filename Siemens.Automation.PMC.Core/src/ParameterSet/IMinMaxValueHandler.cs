/*
 * Handles the minimum and maximum companion items of a parameter item. It returns their values for
 * a channel, the items themselves, and whether each one exists.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IMinMaxValueHandler
  {
    Task<(ExtremeValue minValue, ExtremeValue maxValue)> GetMinMaxValueAsync(IChannel item);

    IParameterSetItem GetMinValueItem(IParameterSetItem item);
    IParameterSetItem GetMaxValueItem(IParameterSetItem item);

    bool HasMinValueItem(IParameterSetItem item);
    bool HasMaxValueItem(IParameterSetItem item);

    /// <summary>
    /// Unlike the methods above, these two take the concrete ParameterSetItem rather than the
    /// interface.
    /// </summary>
    bool IsMinValueItem(ParameterSetItem item);
    bool IsMaxValueItem(ParameterSetItem item);
  }
}
