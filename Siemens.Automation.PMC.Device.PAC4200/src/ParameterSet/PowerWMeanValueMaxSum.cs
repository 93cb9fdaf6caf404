/*
 * Computes the four min and max points for the active (W) mean value, each registered by name
 * through the ComputedDataPoint attribute. Export points keep a first-source value at or below
 * zero and import points keep one at or above zero. Anything else is written as NaN with NoData
 * quality.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    /// <summary>
    /// Only the registered name separates Max from Min here, because both call the same export
    /// helper.
    /// </summary>
    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/W/MeanValue/Export/Max/Sum")]
    public class PowerWMeanValueExportMaxSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetExportValue(computedDataPoint, values);
        }
    }

    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/W/MeanValue/Export/Min/Sum")]
    public class PowerWMeanValueExportMinSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetExportValue(computedDataPoint, values);
        }
    }

    /// <summary>
    /// Example: a source of -7 gives NaN with NoData here, while the export points receive -7
    /// unchanged.
    /// </summary>
    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/W/MeanValue/Import/Max/Sum")]
    public class PowerWMeanValueImportMaxSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetImportValue(computedDataPoint, values);
        }
    }

    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/W/MeanValue/Import/Min/Sum")]
    public class PowerWMeanValueImportMinSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetImportValue(computedDataPoint, values);
        }
    }
}
