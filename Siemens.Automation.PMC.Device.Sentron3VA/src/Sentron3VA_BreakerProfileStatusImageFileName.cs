/*
 * Computes four breaker status data points from the BREAKER_PROFILE_STATUS structure already in
 * the values collection, with each action registered under the name in its ComputedDataPoint
 * attribute. The image file name, message text and state text actions also read
 * PIDO_AVAILABLE_Link to account for a draw-out unit. When the status is missing, they fall back
 * to a fixed image or the not-available text. The text actions add a CultureInfoString whose text
 * a delegate produces per culture rather than a fixed string.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
    [ComputedDataPoint("BreakerProfileStatusImageFileName")]
    public class BreakerProfileStatusImageFileNameComputed : IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device,
            Core.ParameterSet.IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var status = values.GetStructure<BreakerProfileStatus>("BREAKER_PROFILE_STATUS");
            var isDrawOutPresent = values.GetBoolValue("PIDO_AVAILABLE_Link");
            object value;
            // A missing status structure yields the fixed name bs_unknown instead of a file name
            // from the status extension.
            if (status == null)
            {
                value = "bs_unknown";
            }
            else
            {
                value = BreakerProfileStatusExtensions.GetImageFileName(status, isDrawOutPresent);
            }

            values.Add(computedDataPoint, value);

            return Task.CompletedTask;
        }
    }

    [ComputedDataPoint("BreakerProfileStatusMessageText")]
    public class BreakerProfileStatusMessageTextComputed : IComputedDataPointAction
    {
        async Task IComputedDataPointAction.ExecuteAsync(IDevice device,
            Core.ParameterSet.IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var breakerProfileStatus = values.GetStructure<BreakerProfileStatus>("BREAKER_PROFILE_STATUS");
            var isDrawOutPresent = values.GetBoolValue("PIDO_AVAILABLE_Link");

            Core.CultureInfoString cultureInfoString;

            // The parameter set is fetched in both branches, since both the fallback text and the
            // status message text are taken from it.
            var parameterSet = await device.GetParameterSetAsync().ConfigureAwait(false);
            if (breakerProfileStatus == null)
            {
                var ddl = parameterSet.DropDownCollectionTree.Get<Core.ParameterSet.DropDownList>("TextsStatusDisplay");
                // The fallback looks up the TextsStatusDisplay drop-down entry whose value is the
                // enum's decimal number, formatted with "D"; this branch does not use the culture
                // argument.
                cultureInfoString = new Core.CultureInfoString(c =>
                    ddl.GetTextByValue(TextsStatusDisplay._0x1_NotAvailable.ToString("D")));
            }
            else
            {
                // The delegate captures the status, the draw-out flag and the parameter set, so
                // the text is resolved per culture when it is read, not here.
                cultureInfoString = new Core.CultureInfoString(
                    c => breakerProfileStatus.GetStatusMessageText(isDrawOutPresent, parameterSet, c));
            }

            values.Add(computedDataPoint, cultureInfoString);
        }
    }

    [ComputedDataPoint("BreakerProfileStatusStateText")]
    public class BreakerProfileStatusStateTextComputed : IComputedDataPointAction
    {
        async Task IComputedDataPointAction.ExecuteAsync(IDevice device,
            Core.ParameterSet.IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var breakerProfileStatus = values.GetStructure<BreakerProfileStatus>("BREAKER_PROFILE_STATUS");
            var isDrawOutPresent = values.GetBoolValue("PIDO_AVAILABLE_Link");

            Core.CultureInfoString cultureInfoString;

            var parameterSet = await device.GetParameterSetAsync().ConfigureAwait(false);
            if (breakerProfileStatus == null)
            {
                var ddl = parameterSet.DropDownCollectionTree.Get<Core.ParameterSet.DropDownList>("TextsStatusDisplay");
                cultureInfoString = new Core.CultureInfoString(c =>
                    ddl.GetTextByValue(TextsStatusDisplay._0x1_NotAvailable.ToString("D")));
            }
            else
            {
                // Works like the message text action, except that GetStatusStateText supplies the
                // text.
                cultureInfoString = new Core.CultureInfoString(
                    c => breakerProfileStatus.GetStatusStateText(isDrawOutPresent, parameterSet, c));
            }

            values.Add(computedDataPoint, cultureInfoString);
        }
    }

    [ComputedDataPoint("WarningReason")]
    public class WarningReasonComputed : IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device,
            Core.ParameterSet.IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var breakerProfileStatus = values.GetStructure<BreakerProfileStatus>("BREAKER_PROFILE_STATUS");
            // When the status structure is missing, no value is added, so the computed data point
            // stays without a value rather than reporting NoWarning.
            if (breakerProfileStatus != null)
            {
                if (breakerProfileStatus.OverloadWarning)
                {
                    // Only the overload warning flag is checked; any other status maps to
                    // NoWarning.
                    values.Add(computedDataPoint,
                        Core.ParameterSet.UniformEnums.WarningReason.OverloadWarningThresholdReached);
                }
                else
                {
                    values.Add(computedDataPoint,
                        Core.ParameterSet.UniformEnums.WarningReason.NoWarning);
                }
            }

            return Task.CompletedTask;
        }
    }
}
