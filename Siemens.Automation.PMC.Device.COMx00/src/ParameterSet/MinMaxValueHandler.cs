/*
 * Tells the parameter set which items keep recorded minimum and maximum values, and how to find
 * those companion items by name. A minimum or maximum item's name comes from the value item's
 * name: one path segment is swapped and a _MINTS or _MAXTS suffix is added. The same suffixes
 * identify those items again.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.COMx00.ParameterSet
{
    public class MinMaxValueHandler : IMinMaxValueHandler
    {
        Task<(ExtremeValue minValue, ExtremeValue maxValue)> IMinMaxValueHandler.GetMinMaxValueAsync(IChannel item)
        {
            // For a channel, the extremes are the channel's own MinValue and MaxValue, returned as
            // an already completed task.
            return Task.FromResult((item.MinValue, item.MaxValue));
        }

        IParameterSetItem IMinMaxValueHandler.GetMinValueItem(IParameterSetItem item)
        {
            // Example: SupplyVoltage/Inst/Value/BDS_SUPPLY_VOLTAGE becomes
            // SupplyVoltage/Inst/Lowest/BDS_SUPPLY_VOLTAGE_MINTS, while TEMP_BDS has no /Value/
            // segment and becomes TEMP_BDS_MINTS.
            return item.Instances.Get<IParameterSetItem>($"{item.Name.Replace("/Value/", "/Lowest/")}_MINTS");
        }

        IParameterSetItem IMinMaxValueHandler.GetMaxValueItem(IParameterSetItem item)
        {
            // The maximum works the same way with /Greatest/ and _MAXTS, so
            // SupplyVoltage/Inst/Value/COM_ACC_SUPPLY_VOLTAGE becomes
            // SupplyVoltage/Inst/Greatest/COM_ACC_SUPPLY_VOLTAGE_MAXTS.
            return item.Instances.Get<IParameterSetItem>($"{item.Name.Replace("/Value/", "/Greatest/")}_MAXTS");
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
            return item.Name.EndsWith("_MINTS");
        }

        bool IMinMaxValueHandler.IsMaxValueItem(ParameterSetItem item)
        {
            return item.Name.EndsWith("_MAXTS");
        }

        private static bool HasMinAndMaxValue(IParameterSetItem item)
        {
            // The match is exact and case-sensitive on three names, and both Has methods use this
            // list, so an item is reported as having both extremes or neither.
            switch (item.Name)
            {
                case "TEMP_BDS":
                case "SupplyVoltage/Inst/Value/BDS_SUPPLY_VOLTAGE":
                case "SupplyVoltage/Inst/Value/COM_ACC_SUPPLY_VOLTAGE":
                    return true;
            }
            return false;
        }
    }
}
