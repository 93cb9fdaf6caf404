/*
 * Fills the reactive energy import point for tariff 1 from the normal reactive energy channels.
 * Through EnergyBase it prefers the kWh channel and falls back to the MWh channel when the kWh
 * value's quality is not Good.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    [ComputedDataPoint("ReactiveEnergyImportTariff1")]
    public class ReactiveEnergyImportTariff1Computed : EnergyBase, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            AddValue(computedDataPoint, "Energy/varh/Normal/kWh", "Energy/varh/Normal/MWh", values);
            return Task.CompletedTask;
        }
    }
}
