/*
 * Computes the four min and max points for the reactive (var) mean value, each registered by name
 * through the ComputedDataPoint attribute. Through the shared helpers, export points keep a
 * first-source value of zero or below and import points keep one of zero or above. Any other value
 * becomes NaN with NoData quality.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    /// <summary>
    /// Max and Min bodies are identical, so the sign test alone decides what is written. A source
    /// of 0 passes unchanged to both export and import points.
    /// </summary>
    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/var/MeanValue/Export/Max/Sum")]
    public class PowerVarMeanValueExportMaxSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetExportValue(computedDataPoint, values);
        }
    }

    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/var/MeanValue/Export/Min/Sum")]
    public class PowerVarMeanValueExportMinSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetExportValue(computedDataPoint, values);
        }
    }

    /// <summary>
    /// Example: a source of 4.2 reaches this import point unchanged, while the matching export
    /// point gets NaN with NoData.
    /// </summary>
    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/var/MeanValue/Import/Max/Sum")]
    public class PowerVarMeanValueImportMaxSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetImportValue(computedDataPoint, values);
        }
    }

    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/var/MeanValue/Import/Min/Sum")]
    public class PowerVarMeanValueImportMinSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetImportValue(computedDataPoint, values);
        }
    }
}
