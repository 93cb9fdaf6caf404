/*
 * Computed data point "Energy/varh/Export". It calls the shared base logic with isImport set to
 * false, so it receives the export share of the counter value, and it completes synchronously.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3100.ParameterSet
{
    [ComputedDataPoint("Energy/varh/Export")]
    public class EnergyVarhExportComputed : EnergyImportExportNetBase, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            SetValue(computedDataPoint, values, false);
            return Task.CompletedTask;
        }
    }
}
