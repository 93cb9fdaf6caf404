/*
 * Byte-backed codes for where a breaker message comes from. The values are the metering function,
 * the trip unit, or Undefined when the code is zero.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public enum BreakerMessageEventSource : byte
    {
        Undefined = 0,
        MeteringFunction = 0xE,
        TripUnit = 0x19
    }
}
