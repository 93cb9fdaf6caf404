/*
 * Tells the framework how minimum and maximum values relate to parameter-set items. The extremes
 * come straight from the channel's own MinValue and MaxValue. The companion minimum and maximum
 * items are found by name: a few items have fixed special names, and all others swap the "/Value/"
 * path segment for "/Lowest/" or "/Greatest/". Only items whose name contains "/Value/" are
 * reported as having such companions, except four cumulated power sums.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;
using JetBrains.Annotations;

namespace Siemens.Automation.PMC.Device.PAC3100.ParameterSet
{
    public class MinMaxValueHandler : IMinMaxValueHandler
    {
        Task<(ExtremeValue minValue, ExtremeValue maxValue)>
            IMinMaxValueHandler.GetMinMaxValueAsync([NotNull] IChannel item)
        {
            // Both extremes are wrapped in a completed task; nothing is read from the device.
            var bothValues = (item.MinValue, item.MaxValue);
            return Task.FromResult(bothValues);
        }

        [CanBeNull]
        IParameterSetItem IMinMaxValueHandler.GetMinValueItem([NotNull] IParameterSetItem item)
        {
            var specialItemName = "";


            switch (item.Name)
            {
                case "Power/Factor/Inst/Value/AVG":
                    specialItemName = "Power/Factor/Inst/Lowest/Sum";
                    break;
                case "Frequency/Inst/Value/Common":
                    specialItemName = "Frequency/Inst/Value/Lowest/Common";
                    break;
            }

            // The special name is tried first, and if that lookup yields null the generic
            // replacement is tried. For example, "Voltage/Inst/Value/L1" becomes
            // "Voltage/Inst/Lowest/L1".
            var compareItem = item.Instances.Get<IParameterSetItem>(specialItemName) ??
                              item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Lowest/"));
            // A name without "/Value/" is left unchanged by Replace, so the lookup finds the item
            // itself; returning null then keeps an item from being paired with itself.
            return compareItem?.Name == item.Name ? null : compareItem;
        }

        [CanBeNull]
        IParameterSetItem IMinMaxValueHandler.GetMaxValueItem([NotNull] IParameterSetItem item)
        {
            var specialItemName = "";

            switch (item.Name)
            {
                case "Power/Factor/Inst/Value/AVG":
                    specialItemName = "Power/Factor/Inst/Greatest/Sum";
                    break;
            }

            var compareItem = item.Instances.Get<IParameterSetItem>(specialItemName) ??
                              item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Greatest/"));
            return compareItem?.Name == item.Name ? null : compareItem;
        }

        bool IMinMaxValueHandler.HasMinValueItem(IParameterSetItem item) => HasMinAndMaxValue(item);
        bool IMinMaxValueHandler.HasMaxValueItem(IParameterSetItem item) => HasMinAndMaxValue(item);
        /// <summary>
        /// Recognition depends only on the name segment and is independent of HasMinAndMaxValue.
        /// </summary>
        bool IMinMaxValueHandler.IsMinValueItem(ParameterSetItem item) => item.Name.Contains("/Lowest/");
        bool IMinMaxValueHandler.IsMaxValueItem(ParameterSetItem item) => item.Name.Contains("/Greatest/");

        static bool HasMinAndMaxValue(IParameterSetItem item)
        {
            if (item.Name.Contains("/Value/"))
            {
                switch (item.Name)
                {
                    case "Power/W/Cumulated/Export/Value/Sum":
                    case "Power/W/Cumulated/Import/Value/Sum":
                    case "Power/var/Cumulated/Import/Value/Sum":
                    case "Power/var/Cumulated/Export/Value/Sum":
                        return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
