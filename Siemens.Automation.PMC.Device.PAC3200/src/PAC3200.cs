/*
 * Registers the PAC3200 device type once, on first use, and supplies the Configure method that
 * wires the type's services into a dependency builder. The registration data points back to
 * Configure by type and method name. Configure keys every registration with TypeId, so calling it
 * also registers the type if that has not happened yet. Device interfaces, archive and monitoring
 * services, and the device information feature are all bound to this one id.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Device.PAC3200.Archive;
using Siemens.Automation.PMC.Device.PAC3200.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// The 3200 device.
    /// </summary>
    public static class PAC3200
    {
        /// <summary>
        /// Cached registered id; it stays TypeId.Empty until TypeId is first read.
        /// </summary>
        private static TypeId _typeId;

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        public static TypeId TypeId
        {
            get
            {
                // Registration runs only while the cached value is still Empty; every later read
                // returns the stored id.
                if (_typeId == TypeId.Empty)
                {
                    // The product name delegate ignores its argument and always yields "PAC3200";
                    // the parameter set and the dependencies file are named for the same type.
                    var data = new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(PAC3200),
                        ConfigureMethodName = nameof(Configure),
                        ProductName = (_) => "PAC3200",
                        ParameterSetName = "PAC3200",
                        ParameterDependenciesName = "PAC3200_Dependencies.xml"
                    };
                    _typeId = TypeId.Register(4, data);
                }
                return _typeId;
            }
        }

        /// <summary>
        /// Configures the specified builder.
        /// </summary>
        /// <param name="builder">The builder.</param>
        public static void Configure(IDependencyBuilder builder)
        {
            // Reading TypeId here registers the type if it is not registered yet, so Configure
            // does not depend on TypeId having been read before.
            builder.AddBasicDeviceSupport(TypeId);            
            
            builder.RegisterProjectItem<PAC3200Device>(TypeId);

            // The Ethernet interface is registered twice, once without an interface id and once
            // under DeviceInterfaceId.Ethernet; the Profinet and RS485 module interfaces each get
            // only their own id.
            builder.RegisterDeviceInterface<EthernetComInterface>(TypeId);
            builder.RegisterDeviceInterface<EthernetComInterface>(DeviceInterfaceId.Ethernet, TypeId);
            builder.RegisterDeviceInterface<ProfinetModuleComInterface>(DeviceInterfaceId.ProfinetModule, TypeId);
            builder.RegisterDeviceInterface<Rs485ModuleComInterface>(DeviceInterfaceId.Rs485, TypeId);

            // The boolean differs between the pairs: both providers are registered with true, both
            // handlers with false.
            builder.RegisterType<ArchiveDataProvider, IArchiveDataProvider>(TypeId, true);
            builder.RegisterType<ArchiveDataHandler, IArchiveDataHandler>(TypeId, false);
            builder.RegisterType<DeviceMonitoringDataProvider, IDeviceMonitoringDataProvider>(TypeId, true);
            builder.RegisterType<MinMaxValueHandler, IMinMaxValueHandler>(TypeId, false);

            // The device information feature is registered once for each of the two protocols, so
            // both Modbus TCP and Modbus TCP RTU resolve to the same PAC3200 class.
            ProtocolId[] protocols = new[] { ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId};
            foreach (var protocol in protocols)
            {                
                builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformationPAC3200,
                    ICommunicationFeatureDeviceInformation>(protocol, TypeId);
            }
        }
    }
}
