/*
 * Declares access to the project, to devices by type and to the com interface factory, with
 * SetContainer supplying the Autofac container.
 */
using Autofac;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC
{
    public interface IDeviceFactory
    {
        IProject GetProject();
        IDevice GetDevice(TypeId typeId);
        IComInterfaceFactory GetComInterfaceFactory();

        void SetContainer(IContainer container);
    }
}
