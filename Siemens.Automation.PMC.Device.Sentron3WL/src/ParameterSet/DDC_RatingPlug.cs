/*
 * Rating plug choices. Each member's value equals the number in its name, for example _630 = 0x276
 * = 630, and NoPlug is zero.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public enum DDC_RatingPlug
    {
        /// <summary>
        /// Zero is the default enum value, so an uninitialised field reads as NoPlug.
        /// </summary>
        NoPlug = 0x0,
        _200 = 0xC8,
        _225 = 0xE1,
        _250 = 0xFA,
        _300 = 0x12C,
        _315 = 0x13B,
        _350 = 0x15E,
        _400 = 0x190,
        _450 = 0x1C2,
        _500 = 0x1F4,
        _600 = 0x258,
        _630 = 0x276,
        _700 = 0x2BC,
        _800 = 0x320,
        _1000 = 0x3E8,
        _1200 = 0x4B0,
        _1250 = 0x4E2,
        _1600 = 0x640,
        _2000 = 0x7D0,
        _2500 = 0x9C4,
        _3000 = 0xBB8,
        _3200 = 0xC80,
        _4000 = 0xFA0,
        _5000 = 0x1388,
        _6000 = 0x1770,
        _6300 = 0x189C
    }
}
