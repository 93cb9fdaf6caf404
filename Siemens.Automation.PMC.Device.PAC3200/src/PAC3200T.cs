using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Device.PAC3200;
using Siemens.Automation.PMC.Device.PAC3200.Archive;
using Siemens.Automation.PMC.Device.PAC3200.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC3200T
{
    /// <summary>
    /// The 3200T device. It has its own parameter set and reuses the 3200 device classes.
    /// </summary>
    public static class PAC3200T
    {
        private static TypeId _typeId;

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        public static TypeId TypeId
        {
            get
            {
                if (_typeId == TypeId.Empty)
                {
                    var data = new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(PAC3200T),
                        ConfigureMethodName = nameof(Configure),
                        ProductName = (_) => "PAC3200T",
                        ParameterSetName = "PAC3200T",
                        ParameterDependenciesName = "PAC3200T_Dependencies.xml"
                    };
                    _typeId = TypeId.Register(18, data);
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
            builder.AddBasicDeviceSupport(TypeId);

            builder.RegisterProjectItem<PAC3200TDevice>(TypeId);

            builder.RegisterDeviceInterface<EthernetComInterface>(TypeId);
            builder.RegisterDeviceInterface<EthernetComInterface>(DeviceInterfaceId.Ethernet, TypeId);
            builder.RegisterDeviceInterface<ProfinetModuleComInterface>(DeviceInterfaceId.ProfinetModule, TypeId);
            builder.RegisterDeviceInterface<Rs485ModuleComInterface>(DeviceInterfaceId.Rs485, TypeId);

            builder.RegisterType<ArchiveDataProvider, IArchiveDataProvider>(TypeId, true);
            builder.RegisterType<ArchiveDataHandler, IArchiveDataHandler>(TypeId, false);
            builder.RegisterType<DeviceMonitoringDataProvider, IDeviceMonitoringDataProvider>(TypeId, true);
            builder.RegisterType<MinMaxValueHandler, IMinMaxValueHandler>(TypeId, false);

            foreach (var protocol in new[] { ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId })
            {
                builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformationPAC3200,
                    ICommunicationFeatureDeviceInformation>(protocol, TypeId);
            }
        }
    }

    /// <summary>
    /// Represents a PAC3200T device.
    /// </summary>
    public class PAC3200TDevice : Core.Project.Device
    {
        public PAC3200TDevice(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
            : base(PAC3200T.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
        { }

        protected override TypeId GetTypeId() => PAC3200T.TypeId;
    }
}
