/*
 * Produces the localized status message for BreakerProfileStatusMessageText from the
 * BreakerProfileStatus value and the device parameter set. The value added is a CultureInfoString
 * built from a lambda that receives the culture, so text is produced per requested culture rather
 * than fixed here. Without a profile status, the lambda returns the TextsStatusDisplay drop-down
 * text for the not-available entry.
 */
#region Using

using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;
using System.Threading.Tasks;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [ComputedDataPoint("BreakerProfileStatusMessageText")]
    public class BreakerProfileStatusMessageTextComputed : IComputedDataPointAction
    {
        async Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var breakerProfileStatus = values.GetStructure<Breaker.BreakerProfileStatus>("BreakerProfileStatus");
            // Awaited before the null check because both branches need the parameter set: one for
            // the drop-down, one passed into GetStatusMessageText.
            var parameterSet = await device.GetParameterSetAsync().ConfigureAwait(false);

            CultureInfoString cultureInfoString;
            if (breakerProfileStatus == null)
            {
                var ddl = parameterSet.DropDownCollectionTree.Get<DropDownList>(nameof(TextsStatusDisplay));
                // ToString("D") formats the enum member as its decimal number, which is the value
                // GetTextByValue is given; this lambda ignores its culture argument.
                cultureInfoString = new CultureInfoString(c => ddl.GetTextByValue(TextsStatusDisplay._0x1_NotAvailable.ToString("D")));
            }
            else
            {
                cultureInfoString = new CultureInfoString(c => breakerProfileStatus.GetStatusMessageText(true, parameterSet, c));
            }

            values.Add(computedDataPoint, cultureInfoString);
        }
    }
}
