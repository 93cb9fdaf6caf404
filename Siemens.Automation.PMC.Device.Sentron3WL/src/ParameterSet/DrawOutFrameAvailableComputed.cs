/*
 * Always reports the draw-out frame as available. It writes true into the computed data point
 * without reading any value or the device.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    [ComputedDataPoint("DrawOutFrameAvailable")]
    public class DrawOutFrameAvailableComputed : IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            values.Add(computedDataPoint, true);
            return Task.CompletedTask;
        }
    }
}
