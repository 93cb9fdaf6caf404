using System;

namespace Siemens.Automation.PMC.Core.ParameterSet.UniformEnums
{
    /// <summary>
    /// Warnings-bits.
    /// </summary>
    [Flags]
    public enum WarningReason : ushort
    {
        /// <summary>
        /// No warnings are given.
        /// </summary>
        None = 0,

        /// <summary>
        /// Warning for longtime overload.
        /// </summary>
        Overload = 0x0001,

        /// <summary>
        /// Warning for longtime overload (neutral).
        /// </summary>
        OverloadN = 0x0002,

        /// <summary>
        /// Warning for load shedding.
        /// </summary>
        LoadShedding = 0x0004,

        /// <summary>
        /// Warning for load pickup.
        /// </summary>
        LoadPickup = 0x0008,

        /// <summary>
        /// Warning for current unbalance.
        /// </summary>
        CurrentUnbalance = 0x0010,

        /// <summary>
        /// Watchdog for microprocessor delay.
        /// </summary>
        MicroProcessor = 0x0020,

        /// <summary>
        /// Warning for ground fault.
        /// </summary>
        GroundFault = 0x0040,

        /// <summary>
        /// Warning for overtemperature.
        /// </summary>
        OverTemperature = 0x0080,

        /// <summary>
        /// Warning for leading overload.
        /// </summary>
        LeadingOverload = 0x0100,

        /// <summary>
        /// Warning for overcurrent.
        /// </summary>
        SMeanCurrent = 0x0200,

        // Names the callers use for the same bits.
        NoWarning = None,
        OverloadWarningThresholdReached = Overload,
        OverLoadNConductor = OverloadN,
        PhaseUnbalanceCurrent = CurrentUnbalance,
        MicroProcError = MicroProcessor,
        ETUOvertemperature = OverTemperature,
        LeadingOverloadTrippingAlarm = LeadingOverload,
        ShortTimeMeanValueCurrent = SMeanCurrent,
    }
}
