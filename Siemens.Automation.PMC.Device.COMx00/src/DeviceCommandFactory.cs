using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Device.COMx00.ParameterSet;

namespace Siemens.Automation.PMC.Device.COMx00
{
    /// <summary>
    /// Creates DataPoints for the performed <see cref="DeviceCommand"/>
    /// </summary>
    public static class DeviceCommandFactory
    {
        /// <summary>
        /// Creates DataPoints values for command - "PING_BREAKER".
        /// </summary>
        /// <param name="parameterSet">Parameter set</param>
        /// <param name="orderNumberComModule">Order number of com module</param>
        /// <param name="serialNumberComModule">Serial number of com module</param>
        /// <returns>Containing of <see cref="IDataPointAddress"/> and <see cref="ICommandValue"/> objects</returns>
        public static (IDataPointAddress,ICommandValue) CreatePingBreaker(Core.ParameterSet.ParameterSet parameterSet, string orderNumberComModule, string serialNumberComModule)
        {
            // The register count sets the payload size: two bytes per register.
            var pingCommand = parameterSet.DeviceCommandTree.Get<DeviceCommand>("PING_BREAKER");
            var dataPointAddress = new DataPointAddress(pingCommand.Name, pingCommand.RegisterAddress, pingCommand.RegisterCount);
            BigEndianByteArray reg1ByteArray = new BigEndianByteArray(pingCommand.RegisterCount * 2);
            // The order number takes bytes 0 to 19 and the serial number bytes 20 to 35, each
            // padded with spaces. Longer strings are not cut here.
            reg1ByteArray.Set(orderNumberComModule.PadRight(20, ' '), 0);
            reg1ByteArray.Set(serialNumberComModule.PadRight(16, ' '), 20);
            return (dataPointAddress, new ByteArrayCommandValue(reg1ByteArray.Bytes));
        }

        /// <summary>
        /// Creates DataPoints values for command - "ASSIGN_UNIT_ADDRESS"
        /// </summary>
        /// <param name="parameterSet">Parameter set</param>
        /// <param name="orderNumberComModule">Order number of com module</param>
        /// <param name="serialNumberComModule">Serial number of com module</param>
        /// <param name="breakerAddress">The address of the network unit (breaker)</param>
        /// <returns>Containing of <see cref="IDataPointAddress"/> and <see cref="ICommandValue"/> objects</returns>
        public static (IDataPointAddress,ICommandValue) CreateAssignUnitAddress(Core.ParameterSet.ParameterSet parameterSet, string orderNumberComModule, string serialNumberComModule, byte breakerAddress)
        {
            // Same identity layout as the ping command, plus the breaker address.
            var pingCommand = parameterSet.DeviceCommandTree.Get<DeviceCommand>("ASSIGN_UNIT_ADDRESS");
            var dataPointAddress = new DataPointAddress(pingCommand.Name, pingCommand.RegisterAddress, pingCommand.RegisterCount);
            BigEndianByteArray reg1ByteArray = new BigEndianByteArray(pingCommand.RegisterCount * 2);
            reg1ByteArray.Set(orderNumberComModule.PadRight(20, ' '), 0);
            reg1ByteArray.Set(serialNumberComModule.PadRight(16, ' '), 20);
            // The breaker address is written at byte 37.
            reg1ByteArray.Set(breakerAddress, 37);
            return (dataPointAddress, new ByteArrayCommandValue(reg1ByteArray.Bytes));
        }
    }
}
