/*
 * Wraps a raw PDU as a request, taking the function code from the first byte and keeping the whole
 * array as the frame.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using static Core.IListExtensions;

    public class PduRequest : ModbusRequest
    {
        public PduRequest(byte[] pdu) : base(pdu.Get(0)) => Frame = pdu;
    }
}
