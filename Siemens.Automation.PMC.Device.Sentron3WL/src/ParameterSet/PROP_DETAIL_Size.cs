/*
 * Frame sizes one to three. No member is zero, so the default value of this enum has no name.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public enum PROP_DETAIL_Size
    {
        Size1 = 0x1,
        Size2 = 0x2,
        Size3 = 0x3
    }
}
