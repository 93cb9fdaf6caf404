/*
 * Derives a single circuit breaker state from the status structure in DS51. When that structure is
 * absent, no value is added, so the computed data point stays unset instead of being reported as
 * Unknown.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    [ComputedDataPoint("CircuitBreakerState")]
    public class CircuitBreakerStateComputed : IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var statusCBreaker = values.GetStructure<StatusCBreaker>("DS51/StatusPositionCBreaker_Dummy");
            if (statusCBreaker != null)
            {
                var circuitState = GetValue(statusCBreaker);
                values.Add(computedDataPoint, circuitState);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Flags are checked in priority order: On, then Tripped, then Off. If BreakerIsOn and
        /// BreakerIsTripped are both set, the result is On. Unknown is returned only when none of
        /// the three flags is set.
        /// </summary>
        internal static StateOfCircuitBreaker GetValue(StatusCBreaker statusCBreaker)
        {
            StateOfCircuitBreaker stateOfCircuitBreaker = StateOfCircuitBreaker.Unknown;
            if (statusCBreaker.BreakerIsOn)
                stateOfCircuitBreaker = StateOfCircuitBreaker.On;
            else if (statusCBreaker.BreakerIsTripped)
                stateOfCircuitBreaker = StateOfCircuitBreaker.Tripped;
            else if (statusCBreaker.BreakerIsOff)
                stateOfCircuitBreaker = StateOfCircuitBreaker.Off;
            return stateOfCircuitBreaker;
        }

    }
}
