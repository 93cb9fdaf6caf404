/*
 * Maps a parameter-set item to the items that hold its lowest and greatest values, and decides
 * which items have such companions. A companion's name comes from the item's name: a few fixed
 * names are mapped explicitly, and otherwise "/Value/" is replaced by "/Lowest/" or "/Greatest/".
 * The result is then looked up in item.Instances. A channel's min and max are read straight from
 * its MinValue and MaxValue properties.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC3220.ParameterSet
{
    public class MinMaxValueHandler : IMinMaxValueHandler
    {
        Task<(ExtremeValue minValue, ExtremeValue maxValue)> IMinMaxValueHandler.GetMinMaxValueAsync(IChannel item)
        {
            // This completes synchronously. The task wrapper only satisfies the async interface.
            return Task.FromResult((item.MinValue, item.MaxValue));
        }

        IParameterSetItem IMinMaxValueHandler.GetMinValueItem(IParameterSetItem item)
        {
            var name = "";

            switch (item.Name)
            {
                // Frequency names need explicit mapping: replacement would give
                // "Frequency/Inst/Lowest/Common", but the companion keeps "/Value/" and inserts
                // "/Lowest/" after it.
                case "Frequency/Inst/Value/Common":
                    name = "Frequency/Inst/Value/Lowest/Common";
                    break;
                case "Frequency/Aggregation1/Value/Common":
                    name = "Frequency/Aggregation1/Value/Lowest/Common";
                    break;
                case "Frequency/Aggregation2/Value/Common":
                    name = "Frequency/Aggregation2/Value/Lowest/Common";
                    break;
                case "Power/Factor/Inst/Value/AVG":
                    name = "Power/Factor/Inst/Lowest/Sum";
                    break;
            }

            // The explicit name is tried first, then the replaced name. A name without "/Value/"
            // is unchanged by Replace, so this lookup can find the item itself.
            var i = item.Instances.Get<IParameterSetItem>(name) ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Lowest/"));

            // Returning null here means an item is never reported as its own minimum.
            if (i?.Name == item.Name)
            {
                return null;
            }
            else
            {
                return i;
            }
        }

        IParameterSetItem IMinMaxValueHandler.GetMaxValueItem(IParameterSetItem item)
        {
            var name = "";

            switch (item.Name)
            {
                // Only the power-factor average needs an explicit greatest mapping. Frequency
                // names use the plain replacement for maxima.
                case "Power/Factor/Inst/Value/AVG":
                    name = "Power/Factor/Inst/Greatest/Sum";
                    break;
            }

            // Same two-step lookup as for minima, using "/Greatest/".
            var i = item.Instances.Get<IParameterSetItem>(name) ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Greatest/"));

            if (i?.Name == item.Name)
            {
                return null;
            }
            else
            {
                return i;
            }
        }

        bool IMinMaxValueHandler.HasMinValueItem(IParameterSetItem item)
        {
            if (!HasMinOrMaxValue(item))
            {
                return false;
            }

            // Items under these two THD prefixes get no minimum companion, while HasMaxValueItem
            // still allows them a maximum.
            if(item.Name.StartsWith("THD/I/Inst/") || item.Name.StartsWith("THD/V_LN/Inst/"))
            {
                return false;
            }

            return true;
        }

        bool IMinMaxValueHandler.HasMaxValueItem(IParameterSetItem item)
        {
            if (!HasMinOrMaxValue(item))
            {
                return false;
            }

            return true;
        }

        bool IMinMaxValueHandler.IsMinValueItem(ParameterSetItem item)
        {
            // This is a plain substring test, so "/Lowest/" anywhere in the path counts.
            return item.Name.Contains("/Lowest/");
        }

        bool IMinMaxValueHandler.IsMaxValueItem(ParameterSetItem item)
        {
            return item.Name.Contains("/Greatest/");
        }

        private static bool HasMinOrMaxValue(IParameterSetItem item)
        {
            switch (item.Name)
            {
                // Cumulated power totals are excluded even though their names contain "/Value/",
                // which would otherwise qualify them below.
                case "Power/W/Cumulated/Import/Value/Sum":
                case "Power/W/Cumulated/Export/Value/Sum":
                case "Power/var/Cumulated/Import/Value/Sum":
                case "Power/var/Cumulated/Export/Value/Sum":
                    return false;
            }

            // Only names containing "/Value/" can have companions, since the derived names are
            // built by replacing that segment.
            if(!item.Name.Contains("/Value/"))
            {
                return false;
            }

            return true;
        }
    }
}
