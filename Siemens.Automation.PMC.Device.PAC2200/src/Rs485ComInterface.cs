/*
 * Defines the PAC2200 RS-485 interface as a plain Modbus RTU interface that adds nothing to its
 * base and only passes the data provider on.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Device.PAC2200
{
    public class Rs485ComInterface : ModbusRtuComInterface
    {
        public Rs485ComInterface(IComInterfaceDataProvider provider) : base(provider)
        {
        }
    }
}
