/*
 * Status display texts. Each member name begins with its own hex value, so a raw status maps to a
 * name by value. The names show the value built from hex digits: the low digit gives the position
 * (2 connected, 8 test, 4 disconnected) and the next digit gives the switching state (1, 2 on, 4
 * off, 8 tripped).
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public enum TextsStatusDisplay
    {
        _0x1_NotAvailable = 0x1,
        _0x4_DisconPos = 0x4,
        _0x12_ConPos_Switched___ = 0x12,
        _0x18_TestPos_Switched___ = 0x18,
        _0x22_ConPos_SwitchedOn = 0x22,
        _0x28_TestPos_SwitchedOn = 0x28,
        _0x42_ConPos_SwitchedOff = 0x42,
        _0x48_TestPos_SwitchedOff = 0x48,
        _0x82_ConPos_SwitchedTripped = 0x82,
        _0x88_TestPos_SwitchedTripped = 0x88,
        /// <summary>
        /// Adding 0x100 marks the Message variants, for example 0x142 = message, switched off,
        /// connected position.
        /// </summary>
        _0x112_ConPos_Switched____Message = 0x112,
        _0x118_TestPos_Switched____Message = 0x118,
        _0x122_ConPos_SwitchedOn_Message = 0x122,
        _0x128_TestPos_SwitchedOn_Message = 0x128,
        _0x142_ConPos_SwitchedOff_Message = 0x142,
        _0x148_TestPos_SwitchedOff_Message = 0x148,
        _0x182_ConPos_SwitchedTripped_Message = 0x182,
        _0x188_TestPos_SwitchedTripped_Message = 0x188,
        /// <summary>
        /// Adding 0x200 marks the Tripped variants, for example 0x248 = tripped, switched off, test
        /// position.
        /// </summary>
        _0x212_ConPos_Switched____Tripped = 0x212,
        _0x218_TestPos_Switched____Tripped = 0x218,
        _0x222_ConPos_SwitchedOn_Tripped = 0x222,
        _0x228_TestPos_SwitchedOn_Tripped = 0x228,
        _0x242_ConPos_SwitchedOff_Tripped = 0x242,
        _0x248_TestPos_SwitchedOff_Tripped = 0x248,
        _0x282_ConPos_SwitchedTripped_Tripped = 0x282,
        _0x288_TestPos_SwitchedTripped_Tripped = 0x288
    }
}
