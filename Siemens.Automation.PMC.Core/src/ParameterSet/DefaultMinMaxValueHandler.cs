/*
 * Minimum and maximum handler that takes the limits directly from the channel's own MinValue and
 * MaxValue, wrapped in an already completed task. It reports that no item holds or acts as a
 * separate minimum or maximum: lookups return null and checks return false.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class DefaultMinMaxValueHandler : IMinMaxValueHandler
	{
		Task<(ExtremeValue minValue, ExtremeValue maxValue)> IMinMaxValueHandler.GetMinMaxValueAsync(IChannel item)
		{
			return Task.FromResult((minValue: item.MinValue, maxValue: item.MaxValue));
		}

		IParameterSetItem IMinMaxValueHandler.GetMinValueItem(IParameterSetItem item) => null;

		IParameterSetItem IMinMaxValueHandler.GetMaxValueItem(IParameterSetItem item) => null;

		bool IMinMaxValueHandler.HasMinValueItem(IParameterSetItem item) => false;

		bool IMinMaxValueHandler.HasMaxValueItem(IParameterSetItem item) => false;

		bool IMinMaxValueHandler.IsMinValueItem(ParameterSetItem item) => false;

		bool IMinMaxValueHandler.IsMaxValueItem(ParameterSetItem item) => false;
	}
}
