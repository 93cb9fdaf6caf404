/*
 * RS-485 interface for this device type. It adds nothing to its Modbus RTU base and only passes
 * the data provider on.
 */
using JetBrains.Annotations;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3100
{
    public class Rs485ComInterface : ModbusRtuComInterface
    {
        public Rs485ComInterface([NotNull] IComInterfaceDataProvider provider) : base(provider)
        {
        }
    }
}
