/*
 * Computed data point "Energy/varh/Import". It calls the shared base logic with isImport set to
 * true, so it receives the import share of the counter value, and it completes synchronously.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3100.ParameterSet
{
    [ComputedDataPoint("Energy/varh/Import")]
    public class EnergyVarhImportComputed : EnergyImportExportNetBase, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            SetValue(computedDataPoint, values, true);
            return Task.CompletedTask;
        }
    }
}
