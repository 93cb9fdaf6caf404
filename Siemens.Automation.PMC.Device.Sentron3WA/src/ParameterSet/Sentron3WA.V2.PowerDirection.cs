/*
 * Derives the sign of total active power relative to the configured default direction and
 * publishes it as the uint value of a PowerDirections member under the PowerDirection computed
 * data point.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WA.ParameterSet
{
    [ComputedDataPoint(ChannelName.PowerDirection)]
    public class PowerDirection : IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var power = values.GetFloatValue(ChannelName.Etu_P_TOT, null);
            var defaultDir = values.GetBoolValue(PropertyName.Etu_CONF_DEFAULT_POWER_DIR, null);
            var direction = PowerDirections.Unknown;
            // Power within ±0.0001 counts as zero and stays Unknown. With defaultDir true, 5.2
            // gives ConfiguredUpActualUp (1); with defaultDir false, -3.0 gives
            // ConfiguredDownActualUp (3).
            const double epsilon = 0.0001;
            if (power > epsilon)
                direction = defaultDir ? PowerDirections.ConfiguredUpActualUp : PowerDirections.ConfiguredDownActualDown;
            if (power < -epsilon)
                direction = defaultDir ? PowerDirections.ConfiguredUpActualDown : PowerDirections.ConfiguredDownActualUp;
            values.Add(computedDataPoint, (uint)direction);
            return Task.CompletedTask;
        }
    }
}
