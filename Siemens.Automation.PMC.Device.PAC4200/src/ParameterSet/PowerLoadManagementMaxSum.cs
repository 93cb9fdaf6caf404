/*
 * Computes eight load-management min and max data points for active (W) and reactive (var) power,
 * each class registered under its data point name by the ComputedDataPoint attribute. Every
 * ExecuteAsync hands off to a shared helper of ComputedExImportMinMaxDataPoint, which reads the
 * first source value and adds the result to the same values collection. Export classes keep a
 * source value that is zero or negative, and import classes keep one that is zero or positive. The
 * other side gets NaN with NoData quality. Example: a source of -12.5 gives -12.5 to an export
 * point and NaN to an import point, while 0 reaches both.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    /// <summary>
    /// This name is the string GetMaxValueItem in MinMaxValueHandler maps
    /// "Power/LoadManagement/W/Export/Sum" to, so renaming it breaks that lookup.
    /// </summary>
    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/LoadManagement/W/Export/Max/Sum")]
    public class PowerLoadManagementWExportMaxSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        /// <summary>
        /// Completes synchronously. The value comes only from the first entry of
        /// computedDataPoint.SourceDataPointNames.
        /// </summary>
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetExportValue(computedDataPoint, values);
        }
    }

    /// <summary>
    /// Min and Max classes have identical bodies and differ only in the registered name, so any
    /// difference in their results must come from the source named in computedDataPoint.
    /// </summary>
    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/LoadManagement/W/Export/Min/Sum")]
    public class PowerLoadManagementWExportMinSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetExportValue(computedDataPoint, values);
        }
    }

    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/LoadManagement/W/Import/Max/Sum")]
    public class PowerLoadManagementWImportMaxSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetImportValue(computedDataPoint, values);
        }
    }

    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/LoadManagement/W/Import/Min/Sum")]
    public class PowerLoadManagementWImportMinSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetImportValue(computedDataPoint, values);
        }
    }

    /// <summary>
    /// The var classes repeat the W pattern for reactive power with the same sign rules.
    /// </summary>
    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/LoadManagement/var/Export/Max/Sum")]
    public class PowerLoadManagementVarExportMaxSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetExportValue(computedDataPoint, values);
        }
    }

    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/LoadManagement/var/Export/Min/Sum")]
    public class PowerLoadManagementVarExportMinSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetExportValue(computedDataPoint, values);
        }
    }

    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/LoadManagement/var/Import/Max/Sum")]
    public class PowerLoadManagementVarImportMaxSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetImportValue(computedDataPoint, values);
        }
    }

    [Siemens.Automation.PMC.Core.Com.ComputedDataPoint("Power/LoadManagement/var/Import/Min/Sum")]
    public class PowerLoadManagementVarImportMinSum : ComputedExImportMinMaxDataPoint, IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            return GetImportValue(computedDataPoint, values);
        }
    }
}
