/*
 * Finds the min and max companion items of a parameter set item by a naming convention. It
 * replaces "/Value/" with "/Lowest/" or "/Greatest/" and looks the new name up in item.Instances.
 * Only names containing "/Aggregation1/Value/" or "/Aggregation2/Value/" are reported as having
 * such items. A channel's min and max values come from its own MinValue and MaxValue, with no
 * device access.
 */
using Siemens.Automation.PMC.Core.ParameterSet;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PAC2200.ParameterSet
{
    public class MinMaxValueHandler : IMinMaxValueHandler
    {
        Task<(ExtremeValue minValue, ExtremeValue maxValue)> IMinMaxValueHandler.GetMinMaxValueAsync(IChannel item)
        {
            // Task.FromResult wraps values that are already known, so the returned task is
            // complete at once.
            return Task.FromResult((item.MinValue, item.MaxValue));
        }

        IParameterSetItem IMinMaxValueHandler.GetMinValueItem(IParameterSetItem item)
        {
            var minValueItem = item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Lowest/"));
            // If the name has no "/Value/", Replace leaves it unchanged and the lookup can find
            // the item itself. For example, "A/Total" stays "A/Total". That case returns null, so
            // an item is never given as its own min item.
            if (minValueItem?.Name == item.Name)
            {
                return null;
            }

            return minValueItem;
        }

        IParameterSetItem IMinMaxValueHandler.GetMaxValueItem(IParameterSetItem item)
        {
            var maxValueItem = item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Greatest/"));
            if (maxValueItem?.Name == item.Name)
            {
                return null;
            }

            return maxValueItem;
        }

        bool IMinMaxValueHandler.HasMinValueItem(IParameterSetItem item)
        {
            return HasMinAndMaxValue(item);
        }

        bool IMinMaxValueHandler.HasMaxValueItem(IParameterSetItem item)
        {
            return HasMinAndMaxValue(item);
        }

        bool IMinMaxValueHandler.IsMinValueItem(ParameterSetItem item)
        {
            return item.Name.Contains("/Lowest/");
        }

        bool IMinMaxValueHandler.IsMaxValueItem(ParameterSetItem item)
        {
            return item.Name.Contains("/Greatest/");
        }

        private static bool HasMinAndMaxValue(IParameterSetItem item)
        {
            // Both HasMinValueItem and HasMaxValueItem use this one check, so an item has either
            // both companions or neither.
            return item.Name.Contains("/Aggregation1/Value/") || item.Name.Contains("/Aggregation2/Value/");
        }
    }
}
