/*
 * Exposes the RS-485 module as a Modbus RTU interface built from the data provider, adding nothing
 * to the base class.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200
{
    public class Rs485ModuleComInterface : ModbusRtuComInterface
    {
        public Rs485ModuleComInterface(IComInterfaceDataProvider provider) : base(provider) { }
    }
}
