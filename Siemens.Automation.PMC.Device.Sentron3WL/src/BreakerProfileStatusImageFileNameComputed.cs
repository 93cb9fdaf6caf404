/*
 * Chooses the breaker status image name from the structure stored as BreakerProfileStatus, the
 * same name the BreakerProfileStatusComputed attribute carries.
 */
#region Using

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using System.Threading.Tasks;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [ComputedDataPoint("BreakerProfileStatusImageFileName")]
    public class BreakerProfileStatusImageFileNameComputed : IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var breakerProfileStatus = values.GetStructure<Breaker.BreakerProfileStatus>("BreakerProfileStatus");
            // A missing status gives the fixed name "bs_unknown"; otherwise GetImageFileName is
            // called with true, the flag the message text class also passes.
            var imageFileName
                = breakerProfileStatus == null
                ? "bs_unknown"
                : breakerProfileStatus.GetImageFileName(true);
            values.Add(computedDataPoint, imageFileName);
            return Task.CompletedTask;
        }
    }
}
