/*
 * Phase numbering starts at zero: phase1 is 0, phase3 is 2, then the N conductor is 3 and ground
 * is 4.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public enum STATUS_Phase_number
    {
        phase1 = 0x0,
        phase2 = 0x1,
        phase3 = 0x2,
        nconductor = 0x3,
        ground = 0x4
    }
}
