/*
 * Supplies the ActiveEnergyExportTariff1 computed data point by passing the reverse-direction
 * energy paths to the inherited AddValue helper, with no device access or awaiting.
 */
#region Using

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;
using System.Threading.Tasks;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [ComputedDataPoint("ActiveEnergyExportTariff1")]
    public class ActiveEnergyExportTariff1Computed : EnergyBase, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            // The kWh path is passed before the MWh path, the same order the import class uses for
            // its Normal paths.
            AddValue(computedDataPoint, "Energy/Wh/Reverse/kWh", "Energy/Wh/Reverse/MWh", values);
            return Task.CompletedTask;
        }
    }
}
