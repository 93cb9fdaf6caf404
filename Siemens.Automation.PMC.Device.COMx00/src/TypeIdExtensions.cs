/*
 * Tells whether a device type id belongs to one of the two COMx00 modules, COM100 or COM800.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.COMx00
{
    public static class TypeIdExtensions
    {
        public static bool IsCOMx00(this TypeId typeId)
        {
            return typeId == COM100.TypeId || typeId == COM800.TypeId;
        }
    }
}
