/*
 * Models Modbus request frames and the responses that come back for them. A concrete request
 * passes its function code to the protected constructor and sets Frame to the bytes it sends. A
 * reply is wrapped in a ReturnBase, which holds the reply PDU next to the request's function code
 * and so can spot a Modbus exception reply. ReturnBase either throws a ModbusException or packs
 * the result into a ModbusResponse, which carries either the exception or the PDU.
 */
using System.Linq;

using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class ModbusRequest : IModbusRequest
    {
        /// <summary>
        /// Largest Modbus PDU in bytes; MaxDataLength leaves one byte for the function code, giving
        /// 252 data bytes.
        /// </summary>
        public const byte MaxPduLength = 253;
        public const byte MaxDataLength = MaxPduLength - 1;

        public byte FunctionCode { get; }

        public byte[] Frame { get; protected set; }

        protected ModbusRequest(byte functionCode)
        {
            FunctionCode = functionCode;
        }

        /// <summary>
        /// A Modbus exception reply echoes the request's function code with the high bit set. For
        /// example, request 0x03 fails as 0x83. The sum is computed as an int, so a request code of
        /// 0x80 or higher can never match a byte.
        /// </summary>
        public static bool IsExceptionResponse(byte functionCode, byte functionCodeResponse)
        {
            return (functionCode + 0x80) == functionCodeResponse;
        }

        public override string ToString()
        {
            if (Frame == null)
            {
                return $"0x{FunctionCode:x2},[]";
            }
            // Writes the function code as two hex digits, followed by the frame bytes in hex; a
            // null Frame is shown as empty brackets, for example "0x03,[]".
            return $"0x{FunctionCode:x2},[0x{Frame.Select(b => $"{b:x2}").ToString("")}]";
        }

        public class ReturnBase
        {
            private readonly byte _functionCodeRequest;

            public byte[] Pdu { get; protected set; }

            public byte FunctionCode => Pdu.Get(0);

            /// <summary>
            /// Byte 1 of the PDU is read only for exception replies, where it holds the exception
            /// code; normal replies report ModbusExceptionCode.None.
            /// </summary>
            public ModbusExceptionCode ExceptionCode => IsException ? ModbusExceptionCode.FromByte(Pdu.Get(1)) : ModbusExceptionCode.None;

            public bool IsException => ModbusRequest.IsExceptionResponse(_functionCodeRequest, FunctionCode);

            protected ReturnBase(byte functionCodeRequest, byte[] pdu)
            {
                _functionCodeRequest = functionCodeRequest;
                Pdu = pdu;
            }

            public void ThrowIfException(byte modbusAddress, ModbusRequest request)
            {
                if (IsException)
                {
                    throw new ModbusException(modbusAddress, this, request);
                }
            }

            /// <summary>
            /// Unlike ThrowIfException, this returns the failure as data, so the caller can check
            /// for busy or acknowledge states without catching.
            /// </summary>
            public ModbusResponse GetResponseFromRequest(byte modbusAddress, ModbusRequest request)
            {
                return IsException ? new ModbusResponse { ModbusException = new ModbusException(modbusAddress, this, request) } : new ModbusResponse { Pdu = Pdu };
            }
        }
    }

    /// <summary>
    /// Holds either a ModbusException or a reply PDU, as set by ReturnBase.GetResponseFromRequest;
    /// the flags below are derived from the exception only.
    /// </summary>
    public class ModbusResponse
    {
        /// <summary>
        /// A modbus-specific exception occured
        /// </summary>
        public bool IsException => ModbusException != null;

        /// <summary>
        /// A modbus slave-specific exception occured, i.e. slave is busy.
        /// </summary>
        public bool SlaveIsBusy => ModbusException?.Return.ExceptionCode == ModbusExceptionCode.ServerDeviceBusy;

        /// <summary>
        /// A modbus slave-specific exception occured, i.e. slave is busy waiting for acknowledge previous exception.
        /// </summary>
        public bool WaitingForAcknowledge => ModbusException?.Return.ExceptionCode == ModbusExceptionCode.Acknowledge;

        public ModbusException ModbusException { get; set; }

        public byte[] Pdu { get; set; }

        public ModbusResponse()
        {

        }
    }
}
