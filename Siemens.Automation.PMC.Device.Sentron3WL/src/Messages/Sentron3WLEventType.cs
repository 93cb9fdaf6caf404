/*
 * Separates breaker events into trips and warnings. Trip is zero, so it is the default value of
 * the enum.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WL.Messages
{
    public enum Sentron3WLEventType
    {
        Trip = 0,
        Warning = 1
    }
}
