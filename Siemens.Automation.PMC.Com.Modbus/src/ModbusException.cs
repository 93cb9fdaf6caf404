/*
 * Carries a Modbus exception reply together with the unit address and, when known, the request.
 * The message gives the address, the function code as two hex digits and the exception code text.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class ModbusException : CommunicationException
    {
        public byte ModbusAddress { get; }

        public ModbusRequest? Request { get; }

        public ModbusRequest.ReturnBase Return { get; }

        public ModbusException(byte modbusAddress, ModbusRequest.ReturnBase returnBase, ModbusRequest? request)
            : base($"{modbusAddress}, 0x{returnBase.FunctionCode:x2}, {returnBase.ExceptionCode.ToText()}" 
                   + (request != null ? $", Request: {request}" : ""))
        {
            ModbusAddress = modbusAddress;
            Return = returnBase;
            Request = request;
        }
    }
}
