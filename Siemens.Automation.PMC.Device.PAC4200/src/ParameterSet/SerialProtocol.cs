/*
 * Serial protocols numbered from 0 in the listed order, ModbusRTU through ModbusGateway.
 */
namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    public enum SerialProtocol
    {
        ModbusRTU = 0,
        SEAbusSerial = 1,
        SerialGateway = 2,
        ModbusGateway = 3
    }
}
