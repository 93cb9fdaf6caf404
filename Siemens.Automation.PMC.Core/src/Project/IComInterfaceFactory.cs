/*
 * Builds a com interface for a TypeId from a data provider; the second overload also takes a
 * DeviceInterfaceId.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    public interface IComInterfaceFactory
    {
        IComInterface Create(TypeId typeId, IComInterfaceDataProvider provider);
        
        IComInterface Create(TypeId typeId, DeviceInterfaceId deviceInterfaceId, IComInterfaceDataProvider provider);
    }
}
