using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Device.PAC3200;
using Siemens.Automation.PMC.Device.PAC3220.Archive;
using Siemens.Automation.PMC.Device.PAC3220.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC3220
{
    /// <summary>
    /// The 3220 device.
    /// </summary>
    public static class PAC3220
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
                        ConfigureType = typeof(PAC3220),
                        ConfigureMethodName = nameof(Configure),
                        ProductName = (_) => "PAC3220",
                        ParameterSetName = "PAC3220",
                        ParameterDependenciesName = "PAC3220_Dependencies.xml"
                    };
                    _typeId = TypeId.Register(30, data);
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

            builder.RegisterProjectItem<PAC3220Device>(TypeId);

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
    /// Represents a PAC3220 device.
    /// </summary>
    public class PAC3220Device : Core.Project.Device
    {
        public PAC3220Device(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
            : base(PAC3220.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
        { }

        protected override TypeId GetTypeId() => PAC3220.TypeId;
    }
}
