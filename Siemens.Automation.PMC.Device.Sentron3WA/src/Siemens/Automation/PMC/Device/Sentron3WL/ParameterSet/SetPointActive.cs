/*
 * Computes the "SetPointActive" data point by scanning setpoint statuses 1 to 20. The scan stops
 * at the first status that is present and true. Absent statuses are skipped, so the result is
 * false when none is present or all present ones are false.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    [ComputedDataPoint("SetPointActive")]
    public class SetPointActive: IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var active = false;
            for (var i = 1; i <= 20 && !active; i++)
            {
                // The replace touches only the single "1" in the template, so i = 12 gives
                // "Etu_SP12_STATUS".
                var id = "Etu_SP1_STATUS".Replace("1", i.ToString());
                if (values.HasValue(id))
                {
                    active = values.GetBoolValue(id);
                }
            }

            // A value is always added, even when no status was present.
            values.Add(computedDataPoint, active);
            return Task.CompletedTask;
        }
    }
}
