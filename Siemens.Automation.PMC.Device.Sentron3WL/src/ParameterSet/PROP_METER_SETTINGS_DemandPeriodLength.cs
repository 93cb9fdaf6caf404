/*
 * Demand period lengths whose values equal the minutes in their names: 0xF = 15, 0x1E = 30, 0x3C =
 * 60.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public enum PROP_METER_SETTINGS_DemandPeriodLength
    {
        _15_min = 0xF,
        _30_min = 0x1E,
        _60_min = 0x3C
    }
}
