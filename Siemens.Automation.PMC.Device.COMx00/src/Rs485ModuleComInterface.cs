using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA.Messages;

namespace Siemens.Automation.PMC.Device.COMx00
{
    /// <summary>
    /// Rs485 module com interface
    /// </summary>
    public class Rs485ModuleComInterface : ModbusRtuComInterface
    {
        /// <summary>
        /// Intializes new communication instance for ModbusRtu protocol
        /// </summary>
        /// <param name="provider">Com interface data provider for interface's configuration</param>
        public Rs485ModuleComInterface(IComInterfaceDataProvider provider) : base(provider)
        {
        }
    }
}
