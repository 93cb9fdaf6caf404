/*
 * Trip log reason codes. Zero means an unknown event and 0xff means no trip reason, so the two
 * must not be treated alike.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public enum Format15_Trip_log_Reason
    {
        UnknownEventTripLog = 0x0,
        OverLoad = 0x1,
        InstShortCir = 0x2,
        DelayShortCir = 0x3,
        GroundFault = 0x4,
        ExtProtFunc = 0x5,
        OverloadNCon = 0x6,
        ETUSelfProt = 0x7,
        OverTemp = 0x8,
        /// <summary>
        /// The codes jump from 0x8 to 0x14, so a value such as 0x10 has no named member.
        /// </summary>
        UnbalCur = 0x14,
        UnbalVolt = 0x15,
        ActPowNormDir = 0x16,
        ActPowRevDir = 0x17,
        OverVolt = 0x18,
        UnderVolt = 0x19,
        OverFreq = 0x1a,
        UnderFreq = 0x1b,
        THDCur = 0x1c,
        THDVolt = 0x1d,
        ChangePhaseRot = 0x1e,
        NoTripReason = 0xff
    }
}
