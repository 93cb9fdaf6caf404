/*
 * Communication module types as numeric codes. COM_COM16 and COM_COM16WT share the value 1, so
 * converting 1 back to a name cannot tell them apart.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public enum CONFIG_Communication_module
    {
        COM_COM15 = 0x0,
        COM_COM16 = 0x1,
        COM_COM16WT = 0x1,
        COM_COM35 = 0x3,
        COM_NoCOM = 0x2
    }
}
