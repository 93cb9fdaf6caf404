using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Device.PAC3200;
using Siemens.Automation.PMC.Device.PAC3220.Archive;
using Siemens.Automation.PMC.Device.PAC3220.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC3120
{
    /// <summary>
    /// The 3120 device. It has its own parameter set and reuses the 3220 pieces.
    /// </summary>
    public static class PAC3120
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
                        ConfigureType = typeof(PAC3120),
                        ConfigureMethodName = nameof(Configure),
                        ProductName = (_) => "PAC3120",
                        ParameterSetName = "PAC3120",
                        ParameterDependenciesName = "PAC3120_Dependencies.xml"
                    };
                    _typeId = TypeId.Register(31, data);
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
            builder.RegisterDeviceActions(typeof(Ping).Assembly, TypeId);

            builder.RegisterProjectItem<PAC3120Device>(TypeId);

            builder.RegisterDeviceInterface<EthernetComInterface>(TypeId);
            builder.RegisterDeviceInterface<EthernetComInterface>(DeviceInterfaceId.Ethernet, TypeId);

            builder.RegisterType<ArchiveDataProvider, IArchiveDataProvider>(TypeId, true);
            builder.RegisterType<ArchiveDataHandler, IArchiveDataHandler>(TypeId, false);
            builder.RegisterType<MinMaxValueHandler, IMinMaxValueHandler>(TypeId, false);

            foreach (var protocol in new[] { ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId })
            {
                builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformationPAC3200,
                    ICommunicationFeatureDeviceInformation>(protocol, TypeId);
            }
        }
    }

    /// <summary>
    /// Represents a PAC3120 device.
    /// </summary>
    public class PAC3120Device : Core.Project.Device
    {
        public PAC3120Device(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
            : base(PAC3120.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
        { }

        protected override TypeId GetTypeId() => PAC3120.TypeId;
    }
}
