/*
 * Fills the reactive energy export point for tariff 1 from the reverse reactive energy channels.
 * Through EnergyBase it prefers the kWh channel and falls back to the MWh channel when the kWh
 * value's quality is not Good.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    [ComputedDataPoint("ReactiveEnergyExportTariff1")]
    public class ReactiveEnergyExportTariff1Computed : EnergyBase, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            AddValue(computedDataPoint, "Energy/varh/Reverse/kWh", "Energy/varh/Reverse/MWh", values);
            return Task.CompletedTask;
        }
    }
}
