using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// Com interface settings for device directly connected via RS485 port module.
    /// </summary>
    /// <seealso cref="ModbusRtuComInterface" />
    public class Rs485ModuleComInterface : ModbusRtuComInterface
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Rs485ModuleComInterface"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public Rs485ModuleComInterface(IComInterfaceDataProvider provider) : base(provider)
        {
        }
    }
}
