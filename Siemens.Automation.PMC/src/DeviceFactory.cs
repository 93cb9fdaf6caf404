/*
 * Thin lookup over an Autofac container: once SetContainer has stored it, each getter resolves the
 * project, a device keyed by type, or the com-interface factory.
 */
using Autofac;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC
{
    public class DeviceFactory : IDeviceFactory
    {
        /// <summary>
        /// Null until SetContainer runs, so it must be called before any getter.
        /// </summary>
        private IContainer _container;
        void IDeviceFactory.SetContainer(IContainer container)
        {
            _container = container;
        }

        public IProject GetProject()
        {
            return _container.Resolve<IProject>();
        }

        IDevice IDeviceFactory.GetDevice(TypeId typeId)
        {
            return  _container.ResolveKeyed<IDevice>(typeId);
        }

        IComInterfaceFactory IDeviceFactory.GetComInterfaceFactory()
        {
            return _container.Resolve<IComInterfaceFactory>();
        }
    }
}
