/*
 * Turns the trip unit's warning structure read from DS92 into one WarningReason data point by
 * OR-ing in a flag for each warning bit that is set. The work is synchronous, so a completed task
 * is returned.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Core.ParameterSet.UniformEnums;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    [ComputedDataPoint("WarningReason")]
    public class WarningReasonComputed : IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            // No value is added when the warning structure is missing.
            var warningReasonStatus = values.GetStructure<BreakerWarningStatus>("DS92/DiagWarningTripUnit");
            if (warningReasonStatus != null)
            {
                // Unlike the trip reason, warnings are combined as flags, so several can be
                // reported at once; NoWarning stays only when no flag is set.
                var warningReason = WarningReason.NoWarning;
                // Each check is independent and order does not matter. For example, with Overload
                // and GroundFault both set, the result is Overload | GroundFault.
                if (warningReasonStatus.Overload) { warningReason |= WarningReason.Overload; }
                if (warningReasonStatus.OverloadNConductor) { warningReason |= WarningReason.OverLoadNConductor; }
                if (warningReasonStatus.LoadShedding) { warningReason |= WarningReason.LoadShedding; }
                if (warningReasonStatus.LoadPickup) { warningReason |= WarningReason.LoadPickup; }
                if (warningReasonStatus.PhaseUnbalanceCurrent) { warningReason |= WarningReason.PhaseUnbalanceCurrent; }
                if (warningReasonStatus.MicroProcError) { warningReason |= WarningReason.MicroProcError; }
                if (warningReasonStatus.GroundFault) { warningReason |= WarningReason.GroundFault; }
                if (warningReasonStatus.ETUOvertemperature) { warningReason |= WarningReason.ETUOvertemperature; }
                if (warningReasonStatus.LeadingOverloadTrippingAlarm) { warningReason |= WarningReason.LeadingOverloadTrippingAlarm; }
                if (warningReasonStatus.ShortTimeMeanValueCurrent) { warningReason |= WarningReason.ShortTimeMeanValueCurrent; }

                // The value is added even when it is still NoWarning. A structure that is present
                // but has no warning bit set therefore reports an explicit value, not nothing.
                values.Add(computedDataPoint, warningReason);
            }

            // The same completed task is returned whether or not a value was added.
            return Task.CompletedTask;
        }
    }
}
