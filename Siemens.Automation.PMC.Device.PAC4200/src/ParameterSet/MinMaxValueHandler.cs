/*
 * Supplies min/max lookups for a device's parameter set items, working entirely from
 * slash-separated item names. GetMinValueItem and GetMaxValueItem first try a fixed partner name
 * for a few special items, then derive candidate names by swapping the "/Value/" segment, and
 * return the first item found that is not the input itself. HasMinValueItem and HasMaxValueItem
 * share HasMinAndMaxValue, and the min check also drops THD and harmonic items. IsMinValueItem and
 * IsMaxValueItem classify an item by a segment in its name. Range limits come from a
 * ChannelDescriptor built for each call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Device.PAC;

namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    public class MinMaxValueHandler : IMinMaxValueHandler
    {
        async Task<(ExtremeValue, ExtremeValue)> IMinMaxValueHandler.GetMinMaxValueAsync(IChannel item)
        {
            // A new descriptor is built and initialised on every call, and nothing is cached
            // between calls. The channel's container is passed with "as", so a container that is
            // not an IDevice arrives as null.
            var desc = new ChannelDescriptor();
            await desc.InitAsync(item, item.Instances.Container as Core.Project.IDevice).ConfigureAwait(false);
            // The tuple order is (min, max).
            return (desc.MinValue, desc.MaxValue);
        }

        IParameterSetItem IMinMaxValueHandler.GetMinValueItem(IParameterSetItem item)
        {
            // Names outside the switch leave this empty, so for them the result comes from the
            // replacement candidates below.
            var baseName = "";
            switch (item.Name)
            {
                case "Power/var/Qtot/Sliding/Value/L2": baseName = "Power/var/Qtot/Inst/Lowest/L2 demand"; break;
                case "Power/VA/MeanValue/Value/Sum": baseName = "Power/VA/MeanValue/Min/Sum"; break;
                case "Power/Factor/Inst/Value/AVG": baseName = "Power/Factor/Inst/Lowest/Sum"; break;
                case "Power/Factor/Sliding/Value/AVG": baseName = "Power/Factor/Sliding/Lowest/Sum"; break;
                case "Frequency/Inst/Value/Common": baseName = "Frequency/Inst/Value/Lowest/Common"; break;
                case "Power/LoadManagement/W/Export/Sum": baseName = "Power/LoadManagement/W/Export/Min/Sum"; break;
                case "Power/LoadManagement/W/Import/Sum": baseName = "Power/LoadManagement/W/Import/Min/Sum"; break;
                case "Power/LoadManagement/var/Export/Sum": baseName = "Power/LoadManagement/var/Export/Min/Sum"; break;
                case "Power/LoadManagement/var/Import/Sum": baseName = "Power/LoadManagement/var/Import/Min/Sum"; break;
            }
            // Candidates are tried in order and the first non-null one wins. Example:
            // "Power/W/MeanValue/Import/Value/Sum" tries "Power/W/MeanValue/Import/Lowest/Sum",
            // then "Power/W/MeanValue/Import/Min/Sum", then "Power/W/MeanValue/Min/Sum".
            // "MeanValue" itself is untouched because each match needs both slashes.
            var result = item.Instances.Get<IParameterSetItem>(baseName)
                        ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Lowest/"))
                        ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Min/"))
                        ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Import/Value/", "/Min/"))
                        ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Export/Value/", "/Min/"));
            // A name without "/Value/" comes back unchanged from Replace, so the lookup can find
            // the item itself. That case, like no match at all, yields null.
            return result == null || result.Name == item.Name ? null : result;
        }

        IParameterSetItem IMinMaxValueHandler.GetMaxValueItem(IParameterSetItem item)
        {
            // Mirrors the min switch except that there is no frequency entry, so
            // "Frequency/Inst/Value/Common" resolves through the replacements, first as
            // "Frequency/Inst/Greatest/Common".
            var baseName = "";
            switch (item.Name)
            {
                case "Power/var/Qtot/Sliding/Value/L2": baseName = "Power/var/Qtot/Inst/Greatest/L2 demand"; break;
                case "Power/VA/MeanValue/Value/Sum": baseName = "Power/VA/MeanValue/Max/Sum"; break;
                case "Power/Factor/Inst/Value/AVG": baseName = "Power/Factor/Inst/Greatest/Sum"; break;
                case "Power/Factor/Sliding/Value/AVG": baseName = "Power/Factor/Sliding/Greatest/Sum"; break;
                case "Power/LoadManagement/W/Export/Sum": baseName = "Power/LoadManagement/W/Export/Max/Sum"; break;
                case "Power/LoadManagement/W/Import/Sum": baseName = "Power/LoadManagement/W/Import/Max/Sum"; break;
                case "Power/LoadManagement/var/Export/Sum": baseName = "Power/LoadManagement/var/Export/Max/Sum"; break;
                case "Power/LoadManagement/var/Import/Sum": baseName = "Power/LoadManagement/var/Import/Max/Sum"; break;
            }
            var result = item.Instances.Get<IParameterSetItem>(baseName)
                        ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Greatest/"))
                        ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Max/"))
                        ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Import/Value/", "/Max/"))
                        ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Export/Value/", "/Max/"));
            return result == null || result.Name == item.Name ? null : result;
        }

        bool IMinMaxValueHandler.HasMinValueItem(IParameterSetItem item)
        {
            // THD and harmonic items report no minimum even where HasMinAndMaxValue would allow
            // one, except names under "THD/Aggregation". The max side has no such exclusion.
            if ((item.Name.StartsWith("THD/") || item.Name.StartsWith("HV_LN/") || item.Name.StartsWith("HV_LL/") ||
                 item.Name.StartsWith("HV_LLF/") || item.Name.StartsWith("HV_LNF/") || item.Name.StartsWith("HI/") || item.Name.StartsWith("HIF/"))
                 && !item.Name.StartsWith("THD/Aggregation"))
            {
                return false;
            }
            return HasMinAndMaxValue(item);
        }

        bool IMinMaxValueHandler.HasMaxValueItem(IParameterSetItem item)
        {
            return HasMinAndMaxValue(item);
        }

        bool IMinMaxValueHandler.IsMinValueItem(ParameterSetItem item)
        {
            // Purely name-based: any name with a "/Lowest/" or "/Min/" segment counts, whether or
            // not some value item maps to it.
            return item.Name.Contains("/Lowest/") || item.Name.Contains("/Min/");
        }

        bool IMinMaxValueHandler.IsMaxValueItem(ParameterSetItem item)
        {
            return item.Name.Contains("/Greatest/") ||
                   item.Name.Contains("/Max/");
        }

        /// <summary>
        /// Returns true for names containing "/Value/" that are not in the list below, and for the
        /// four load-management sums, which have no "/Value/" segment but are mapped explicitly in
        /// the switches above. Any other name returns false.
        /// </summary>
        private static bool HasMinAndMaxValue(IParameterSetItem item)
        {
            //Cumulative counters entries don't have min/max
            if (item.Name.Contains("/Value/"))
            {
                switch (item.Name)
                {
                    case "Power/W/Cumulated/Export/Value/Sum":
                    case "Power/W/Cumulated/Import/Value/Sum":
                    case "Power/var/Cumulated/Export/Value/Sum":
                    case "Power/var/Cumulated/Import/Value/Sum":
                    case "Power/VA/Cumulated/Value/Sum":
                    case "Power/Factor/MeanValue/Export/Value/Sum":
                    case "Power/Factor/MeanValue/Import/Value/Sum":
                    case "ThreePhaseSystem/Value/V_AmplBal#":
                    case "ThreePhaseSystem/Value/V_Bal#":
                    case "ThreePhaseSystem/Value/I_Bal#":
                    case "ThreePhaseSystem/Value/I_AmplBal#":
                    // These HV entries only change the max side, since HasMinValueItem already
                    // rejects the HV_LN and HV_LL prefixes.
                    case "HV_LN/1/Inst/Value/L1N":
                    case "HV_LN/1/Inst/Value/L2N":
                    case "HV_LN/1/Inst/Value/L3N":
                    case "HV_LL/1/Inst/Value/L1L2":
                    case "HV_LL/1/Inst/Value/L2L3":
                    case "HV_LL/1/Inst/Value/L3L1":
                        return false;
                }
                return true;
            }
            else if(item.Name == "Power/LoadManagement/W/Export/Sum" ||
                    item.Name == "Power/LoadManagement/W/Import/Sum" ||
                    item.Name == "Power/LoadManagement/var/Export/Sum" ||
                    item.Name == "Power/LoadManagement/var/Import/Sum")
            {
                return true;
            }
            return false;
        }
    }
}
