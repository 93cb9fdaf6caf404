/*
 * Sub-period counts whose values equal their names. Only 1, 2, 3, 4, 6 and 12 exist, so counts
 * such as 5 or 8 have no member.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public enum PROP_METER_SETTINGS_ParaDemandSubPeriods
    {
        _01SubPeriods = 1,
        _02SubPeriods = 2,
        _03SubPeriods = 3,
        _04SubPeriods = 4,
        _06SubPeriods = 6,
        _12SubPeriods = 12
    }
}
