/*
 * Names each breaker status display code, with the hex value repeated in the member name. Reading
 * the names against the values, the lowest hex digit gives the position (1 not available, 2
 * connected, 4 disconnected, 8 test), the middle digit the switching state (1 blank or init, 2 on,
 * 4 off, 8 tripped), and the top digit adds 1 for a message or 2 for a trip.
 */
namespace Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet
{
    /// <summary>
    /// Only the combinations listed here have names; casting any other code, such as 0x14, to this
    /// enum gives a value with no member name.
    /// </summary>
    public enum TextsStatusDisplay
    {

        /// <summary>
        /// 0x01 and 0x04 have no switching digit, so they carry only the position.
        /// </summary>
        _0x1_NotAvailable = 0x01,

        _0x4_DisconPos = 0x04,

        _0x12_ConPos_Switched___ = 0x12,

        _0x18_TestPos_Switched___ = 0x18,

        _0x21_NotAvailablePos_SwitchedOn = 0x21,

        _0x22_ConPos_SwitchedOn = 0x22,

        _0x24_DisconPos_SwtichedOn = 0x24,

        _0x28_TestPos_SwitchedOn = 0x28,

        _0x41_NotAvailablePos_SwitchedOff = 0x41,

        _0x42_ConPos_SwitchedOff = 0x42,

        _0x44_DisconPos_SwitchedOff = 0x44,

        _0x48_TestPos_SwitchedOff = 0x48,

        _0x82_ConPos_SwitchedTripped = 0x82,

        _0x88_TestPos_SwitchedTripped = 0x88,

        /// <summary>
        /// Example: 0x112 is 0x100 (message) plus 0x10 (blank switching state) plus 0x2
        /// (connected).
        /// </summary>
        _0x112_ConPos_Switched____Message = 0x112,

        _0x118_TestPos_Switched____Message = 0x118,

        _0x121_NotAvailablePos_SwtichedOn_Message = 0x121,

        _0x122_ConPos_SwitchedOn_Message = 0x122,

        _0x124_DisconPos_SwitchedOn_Message = 0x124,

        _0x128_TestPos_SwitchedOn_Message = 0x128,

        _0x141_NotAvailable_SwitchedOff_Message = 0x141,

        _0x142_ConPos_SwitchedOff_Message = 0x142,

        _0x144_DisconPos_SwitchedOff_Message = 0x144,

        _0x148_TestPos_SwitchedOff_Message = 0x148,

        _0x182_ConPos_SwitchedTripped_Message = 0x182,

        _0x188_TestPos_SwitchedTripped_Message = 0x188,

        /// <summary>
        /// No member sets both the message and trip digits; the top digit is 1 or 2, never 3.
        /// </summary>
        _0x212_ConPos_Switched____Tripped = 0x212,

        _0x218_TestPos_Switched____Tripped = 0x218,

        _0x221_NotAvailable_SwitchedOn_Tripped = 0x221,

        _0x222_ConPos_SwitchedOn_Tripped = 0x222,

        _0x224_DisconPos_SwtichedOn_Tripped = 0x224,

        _0x228_TestPos_SwitchedOn_Tripped = 0x228,

        _0x241_NotAvailable_SwitchedOff_Tripped = 0x241,

        _0x242_ConPos_SwitchedOff_Tripped = 0x242,

        _0x244_DisconPos_SwitchedOff_Tripped = 0x244,

        _0x248_TestPos_SwitchedOff_Tripped = 0x248,

        _0x282_ConPos_SwitchedTripped_Tripped = 0x282,

        _0x288_TestPos_SwitchedTripped_Tripped = 0x288,

        _0x11_NotAvailable_Init = 0x11,

        _0x111_NotAvailable_Init_Message = 0x111,

        _0x211_NotAvailable_Init_Tripped = 0x211,

        _0x81_NotAvailable_Tripped = 0x81,

        _0x181_NotAvailable_Tripped_Message = 0x181,

        _0x281_NotAvailable_Tripped_Tripped = 0x281,

        _0x84_DisconPos_Tripped = 0x84,

        _0x184_DisconPos_Tripped_Message = 0x184,

        _0x284_DisconPos_Tripped_Tripped = 0x284
    }
}
