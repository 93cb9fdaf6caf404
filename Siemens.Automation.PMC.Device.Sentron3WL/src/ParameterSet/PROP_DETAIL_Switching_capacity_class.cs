/*
 * Switching capacity class codes. They are not contiguous: there is no zero, 7 is skipped, and the
 * two 3WT variants sit at 0xb and 0xc.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public enum PROP_DETAIL_Switching_capacity_class
    {
        SCC_N = 0x2,
        SCC_S = 0x3,
        SCC_H = 0x4,
        SCC_C = 0x5,
        SCC_F = 0x6,
        SCC_D = 0x8,
        SCC_L = 0x9,
        SCC_M = 0xa,
        SCC_S_3WT = 0xb,
        SCC_N_3WT = 0xc
    }
}
