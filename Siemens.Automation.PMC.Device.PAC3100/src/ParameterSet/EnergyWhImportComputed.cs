/*
 * Computed data point bound to the path "Energy/Wh/Import", the same value as
 * ChannelName.Energy_Wh_Import. It delegates to the base SetValue with true, where the export
 * handler passes false, and it completes synchronously.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3100.ParameterSet
{
    /// <summary>
    /// Computed value of the imported active energy
    /// </summary>
    [ComputedDataPoint("Energy/Wh/Import")]
    public class EnergyWhImportComputed : EnergyImportExportNetBase, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            SetValue(computedDataPoint, values, true);
            return Task.CompletedTask;
        }
    }
}
