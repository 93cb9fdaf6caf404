/*
 * Computed data point bound to the path "Energy/Wh/Export", the same value as
 * ChannelName.Energy_Wh_Export. It delegates to the base SetValue with false, where the import
 * handler passes true, and it completes synchronously.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PAC3100.ParameterSet
{
    /// <summary>
    /// Computed value of the exported active energy
    /// </summary>
    [ComputedDataPoint("Energy/Wh/Export")]
    public class EnergyWhExportComputed : EnergyImportExportNetBase, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            SetValue(computedDataPoint, values, false);
            return Task.CompletedTask;
        }
    }
}
