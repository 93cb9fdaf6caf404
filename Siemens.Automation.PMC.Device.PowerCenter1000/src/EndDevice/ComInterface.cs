/*
 * Modbus RTU com interface that adds no behaviour of its own; the constructor only passes the data
 * provider to the base class.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    public class ComInterface : ModbusRtuComInterface
    {
        public ComInterface(IComInterfaceDataProvider provider) : base(provider)
        {
        }
    }
}
