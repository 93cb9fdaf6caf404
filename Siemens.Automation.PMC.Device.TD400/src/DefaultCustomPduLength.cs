/*
 * Supplies 252 as the data length that sizes multi-register Modbus read telegrams.
 */
using Siemens.Automation.PMC.Com.Modbus;

namespace Siemens.Automation.PMC.Device.TD400
{
    public class DefaultCustomPduLength : ICustomPduLength
    {
        byte ICustomPduLength.DataLength => 252;
    }
}
