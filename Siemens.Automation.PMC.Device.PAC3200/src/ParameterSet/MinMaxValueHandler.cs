/*
 * Finds, for a measurement item, the sibling items that hold its lowest and highest values, and
 * classifies items as min or max holders, working only on slash-separated item names. Names
 * containing /Value/ count as having extremes. Their min or max item is found by replacing that
 * segment with /Lowest/ or /Greatest/, with /Min/ and /Max/ as fallbacks for import and export
 * names. A few names are handled as special cases. GetMinMaxValueAsync instead reads limits from a
 * channel descriptor.
 */
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Device.PAC;
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PAC3200.ParameterSet
{
    public class MinMaxValueHandler : IMinMaxValueHandler
    {
        //UID-8e530a68-8c25-4924-9090-9fdc0bf6584f
        async Task<(ExtremeValue, ExtremeValue)> IMinMaxValueHandler.GetMinMaxValueAsync(IChannel item)
        {
            var descriptor = new ChannelDescriptor();
            // The item's container is cast to a device, so a container that is not one passes
            // null. InitAsync must finish before MinValue and MaxValue are read.
            await descriptor.InitAsync(item, item.Instances.Container as Core.Project.IDevice).ConfigureAwait(false);
            return (descriptor.MinValue, descriptor.MaxValue);
        }

        //UID-ca203fa8-e62f-4894-bad0-003db0e6b2d8
        IParameterSetItem IMinMaxValueHandler.GetMinValueItem(IParameterSetItem item)
        {
            // Only two names have a hand-written min counterpart. All other names fall through to
            // the segment rewrites below.
            var name = "";
            if (item.Name == "Frequency/Inst/Value/Common")
            {
                name = "Frequency/Inst/Value/Lowest/Common";
            }
            else if (item.Name == "Power/Factor/Inst/Value/AVG")
            {
                name = "Power/Factor/Inst/Lowest/Sum";
            }

            // The candidates are tried in order. For example, "Power/W/Import/Value/Sum" first
            // becomes "Power/W/Import/Lowest/Sum", and if that is absent, "Power/W/Min/Sum".
            var min = item.Instances.Get<IParameterSetItem>(name) ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Lowest/")) ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Import/Value/", "/Min/")) ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Export/Value/", "/Min/"));
            // Replace leaves a name unchanged when the segment is missing, so a lookup can return
            // the item itself. That case is turned into null here.
            return min?.Name == item.Name ? null! : min;
        }

        //UID-759133e1-9950-4971-8928-b9fc17e77c36
        IParameterSetItem IMinMaxValueHandler.GetMaxValueItem(IParameterSetItem item)
        {
            var name = "";
            // Only the power factor average has a hand-written max name. Frequency, which has a
            // special min name, relies on the /Greatest/ rewrite.
            if (item.Name == "Power/Factor/Inst/Value/AVG")
            {
                name = "Power/Factor/Inst/Greatest/Sum";
            }

            var max = item.Instances.Get<IParameterSetItem>(name) ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Value/", "/Greatest/")) ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Import/Value/", "/Max/")) ?? item.Instances.Get<IParameterSetItem>(item.Name.Replace("/Export/Value/", "/Max/"));
            return max?.Name == item.Name ? null! : max;
        }

        //UID-06fa1623-7e35-49cc-ac2e-eb1d8d44b672
        bool IMinMaxValueHandler.HasMinValueItem(IParameterSetItem item)
        {
            // THD items never report a min item, even though HasMaxValueItem can still report a
            // max for them.
            if (item.Name.StartsWith("THD/"))
            {
                return false;
            }

            return HasMinAndMaxValue(item);
        }

        //UID-8400c0a3-2243-40c9-81c6-f27acae7ec19
        bool IMinMaxValueHandler.HasMaxValueItem(IParameterSetItem item)
        {
            return HasMinAndMaxValue(item);
        }

        //UID-13789e71-2ef3-47b2-9ec6-b8424abe1b5d
        bool IMinMaxValueHandler.IsMinValueItem(ParameterSetItem item)
        {
            // These two mean-value names contain /Min/ but are explicitly not treated as min
            // items.
            return item.Name switch
            {
                "Power/W/MeanValue/Min/Sum" => false,
                "Power/var/MeanValue/Min/Sum" => false,
                _ => item.Name.Contains("/Lowest/") || item.Name.Contains("/Min/"),
            };
        }

        //UID-06460d1c-1db8-468e-93a5-434f37b77b66
        bool IMinMaxValueHandler.IsMaxValueItem(ParameterSetItem item)
        {
            return item.Name switch
            {
                "Power/W/MeanValue/Max/Sum" => false,
                "Power/var/MeanValue/Max/Sum" => false,
                _ => item.Name.Contains("/Greatest/") || item.Name.Contains("/Max/")
            };
        }

        private static bool HasMinAndMaxValue(IParameterSetItem item)
        {
            // Only names containing /Value/ qualify. The four cumulated power sums are excluded
            // even though they contain it.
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
            return false;
        }
    }
}
