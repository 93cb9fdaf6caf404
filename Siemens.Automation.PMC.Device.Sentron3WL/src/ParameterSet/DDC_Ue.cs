/*
 * Ue choices whose values equal the numbers in their names, for example _415 = 0x19f = 415.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public enum DDC_Ue
    {
        _415 = 0x19f,
        _500 = 0x1f4,
        _690 = 0x2b2,
        _1000 = 0x3e8
    }
}
