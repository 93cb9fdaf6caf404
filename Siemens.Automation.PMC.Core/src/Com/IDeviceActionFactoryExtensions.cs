/*
 * Creates a device action init and casts it to TInit, yielding null for a null factory or a result
 * of another type.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
    public static class IDeviceActionFactoryExtensions
    {
        public static TInit Create<TInit>(this IDeviceActionFactory deviceActionFactory, TypeId typeId,
            string commandName)
            where TInit : class, IDeviceActionInit
        {
            return deviceActionFactory?.Create(typeId, commandName) as TInit;
        }
    }
}
