/*
 * Computes a localized status text for the breaker profile status. It uses the decoded status
 * structure when one is present. Otherwise it falls back to the "not available" entry of the
 * TextsStatusDisplay drop-down list from the device's parameter set.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    [ComputedDataPoint("BreakerProfileStatusStateText")]
    public class BreakerProfileStatusStateTrextComputed : IComputedDataPointAction
    {
        async Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var breakerProfileStatus = values.GetStructure<BreakerProfileStatus>("BreakerProfileStatus");
            CultureInfoString statusStateText;
            // The parameter set is needed in both branches. The cast requires the device to
            // implement IParameterSetContainer.
            var parameterSet = await ((IParameterSetContainer)device).GetParameterSetAsync().ConfigureAwait(false);
            if (breakerProfileStatus == null)
            {
                var dropDownList = parameterSet.DropDownCollectionTree.Get<DropDownList>("TextsStatusDisplay");
                // The enum is formatted with "D" to get its numeric string, which is the key the
                // drop-down list looks up by value.
                statusStateText = new CultureInfoString(c => dropDownList.GetTextByValue(TextsStatusDisplay._0x1_NotAvailable.ToString("D"), c), false);
            }
            else
            {
                // Text is produced per culture through the lambda, so it is resolved in whichever
                // culture the value is later read in.
                statusStateText = new CultureInfoString(c => breakerProfileStatus.GetStatusStateText(true, parameterSet, c), false);
            }
            values.Add(computedDataPoint, statusStateText);
        }
    }
}
