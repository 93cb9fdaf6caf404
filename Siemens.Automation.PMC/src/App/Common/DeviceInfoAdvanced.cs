/*
 * Extends the basic device info with a serial flag, port, device type, Modbus address and gateway
 * interface number.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.App.Common
{
    public class DeviceInfoAdvanced : DeviceInfoBasic
    {
        public bool Serial { get; set; }
        public int Port { get; set; }
        public TypeId TypeId { get; set; }
        public int ModbusAddress { get; set; }
        public int GatewayInterface { get; set; }
    }
}
