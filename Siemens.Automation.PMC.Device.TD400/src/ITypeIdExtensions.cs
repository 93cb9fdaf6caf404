/*
 * Maps a device type to the Modbus slave address used behind the TD400. The TD400, 3WL and 3VA
 * each have their own address, and every other type gets 255.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;

namespace Siemens.Automation.PMC.Device.TD400
{
    internal static class ITypeIdExtensions
    {
        internal static string GetTD400ModbusAddress(this TypeId typeId)
        {
            if (typeId == TD400.TypeId)
                return "1";
            if (typeId == Sentron3WL.Sentron3WL.TypeId)
                return "3";
            if (typeId == Sentron3VA.Sentron3VA.TypeId)
                return "4";
            return "255";
        }
    }
}
