/*
 * Event log codes. Most events come as a Coming/Going pair with consecutive values, while SwitchOn
 * and SwitchOff stand alone. Zero is the unknown event. A value that falls in a gap between blocks
 * converts to an unnamed enum value rather than failing.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public enum Format16_Event_log_Event
    {
        UnknownEventEventLog = 0x0,
        /// <summary>
        /// In this first block each Coming code is odd and its Going code is the next value, for
        /// example OverWarn 0x1/0x2 and OverTemp 0xf/0x10.
        /// </summary>
        OverWarn_Coming = 0x1,
        OverWarn_Going = 0x2,
        OverWarnN_Coming = 0x3,
        OverWarnN_Going = 0x4,
        LoadShed_Coming = 0x5,
        LoadShed_Going = 0x6,
        LoadPickup_Coming = 0x7,
        LoadPickup_Going = 0x8,
        PhaseUnbal_Coming = 0x9,
        PhaseUnbal_Going = 0xa,
        FaultTripUnit_Coming = 0xb,
        FaultTripUnit_Going = 0xc,
        GroundFault_Coming = 0xd,
        GroundFault_Going = 0xe,
        OverTemp_Coming = 0xf,
        OverTemp_Going = 0x10,
        /// <summary>
        /// SwitchOn and SwitchOff are single events at 0x14 and 0x15. The codes 0x11 to 0x13 have
        /// no name.
        /// </summary>
        SwitchOn = 0x14,
        SwitchOff = 0x15,
        /// <summary>
        /// The threshold warning block starts at 0x28 after a gap from 0x16. Here the parity flips:
        /// each Coming code is even and its Going code is the next odd value, for example
        /// ThresWarnCur 0x28/0x29. Code that pairs events by parity must treat the two blocks
        /// differently.
        /// </summary>
        ThresWarnCur_Coming = 0x28,
        ThresWarnCur_Going = 0x29,
        ThresWarnGFault_Coming = 0x2a,
        ThresWarnGFault_Going = 0x2b,
        ThresWarnOverNCon_Coming = 0x2c,
        ThresWarnOverNCon_Going = 0x2d,
        ThresWarnUnbalCur_Coming = 0x2e,
        ThresWarnUnbalCur_Going = 0x2f,
        ThresWarnLongMeanCur_Coming = 0x30,
        ThresWarnLongMeanCur_Going = 0x31,
        ThresWarnUnderVolt_Coming = 0x32,
        ThresWarnUnderVolt_Going = 0x33,
        ThresWarnUnbalVolt_Coming = 0x34,
        ThresWarnUnbalVolt_Going = 0x35,
        ThresWarnOverVolt_Coming = 0x36,
        ThresWarnOverVolt_Going = 0x37,
        ThresWarnLongMeanActive_Coming = 0x38,
        ThresWarnLongMeanActive_Going = 0x39,
        ThresWarnLongMeanApparent_Coming = 0x3a,
        ThresWarnLongMeanApparent_Going = 0x3b,
        ThresWarnLongMeanReactive_Coming = 0x3c,
        ThresWarnLongMeanReactive_Going = 0x3d,
        ThresWarnReactPowNormDir_Coming = 0x3e,
        ThresWarnReactPowNormDir_Going = 0x3f,
        ThresWarnReactPowRevDir_Coming = 0x40,
        ThresWarnReactPowRevDir_Going = 0x41,
        ThresWarnAppPow_Coming = 0x42,
        ThresWarnAppPow_Going = 0x43,
        ThresWarnOverFreq_Coming = 0x44,
        ThresWarnOverFreq_Going = 0x45,
        ThresWarnUnderFreq_Coming = 0x46,
        ThresWarnUnderFreq_Going = 0x47,
        ThresWarnUnderPowFac_Coming = 0x48,
        ThresWarnUnderPowFac_Going = 0x49,
        ThresWarnOverPowFac_Coming = 0x4a,
        ThresWarnOverPowFac_Going = 0x4b,
        ThresWarnTHDCur_Coming = 0x4c,
        ThresWarnTHDCur_Going = 0x4d,
        ThresWarnTHDVolt_Coming = 0x4e,
        ThresWarnTHDVolt_Going = 0x4f,
        ThresWarnPeakFact_Coming = 0x50,
        ThresWarnPeakFact_Going = 0x51,
        ThresWarnFormFact_Coming = 0x52,
        ThresWarnFormFact_Going = 0x53,
        ThresWarnActPowNormDir_Coming = 0x54,
        ThresWarnActPowNormDir_Going = 0x55,
        ThresWarnActPowRevDir_Coming = 0x56,
        ThresWarnActPowRevDir_Going = 0x57
    }
}
