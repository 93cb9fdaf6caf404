/*
 * Turns the phase-number byte in DS51 into the uniform Phase enum for the phase with the highest
 * current. A value is added on every call, and Phase.None stands in when the byte is absent or not
 * recognised.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet.UniformEnums;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    [ComputedDataPoint("CurrentMaxPhase")]
    public class CurrentMaxPhaseComputed : IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var meterPhaseMaxCurrent = values.GetByteValue("DS51/MeterPhaseMaxCurrent", null, 0xff);
            Phase phase = Phase.None;
            // 0xff is passed as the fallback to GetByteValue and is treated here as "no reading",
            // so Phase.None is kept.
            if (meterPhaseMaxCurrent != 0xff)
            {
                // Enum.ToObject accepts any byte. A number that matches none of these five cases
                // leaves phase as None. For example, a byte for phase2 yields L2.
                switch ((STATUS_Phase_number)(Enum.ToObject(typeof(STATUS_Phase_number), meterPhaseMaxCurrent)))
                {
                    case STATUS_Phase_number.phase1:
                        phase = Phase.L1;
                        break;
                    case STATUS_Phase_number.phase2:
                        phase = Phase.L2;
                        break;
                    case STATUS_Phase_number.phase3:
                        phase = Phase.L3;
                        break;
                    case STATUS_Phase_number.nconductor:
                        phase = Phase.N;
                        break;
                    case STATUS_Phase_number.ground:
                        phase = Phase.Ground;
                        break;
                }
            }

            values.Add(computedDataPoint, phase);
            return Task.CompletedTask;
        }
    }
}
