/*
 * Registers this device type with the core framework and wires up its services. The TypeId
 * property registers the type on first read and caches the id. Configure is named in that
 * registration data and maps the device project item, the RS-485 interface, the archive,
 * monitoring and min/max handlers, and the device-information feature to that id. PAC3100Device
 * reads the same TypeId to load its parameter set.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using JetBrains.Annotations;

namespace Siemens.Automation.PMC.Device.PAC3100
{
    public static class PAC3100
    {
        static TypeId _typeId;
        public static TypeId TypeId
        {
            get
            {
                // Registration runs only while the cached id still equals TypeId.Empty; later
                // reads return the cached id.
                if (_typeId == TypeId.Empty)
                {
                    var typeIdInfoRegistrationData = new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(PAC3100),
                        ConfigureMethodName = nameof(Configure),
                        ProductName = c => "PAC3100",
                        ParameterSetName = "PAC3100",
                        ParameterDependenciesName = "PAC3100_Dependencies.xml",
                    };
                    _typeId = TypeId.Register(3, typeIdInfoRegistrationData);
                }
                return _typeId;
            }
        }

        public static void Configure(IDependencyBuilder builder)
        {
            builder.AddBasicDeviceSupport(TypeId);
            builder.RegisterProjectItem<PAC3100Device>(TypeId);
            builder.RegisterDeviceInterface<Rs485ComInterface>(TypeId);
            // The RS-485 interface is registered twice, first without and then with the Rs485
            // interface id.
            builder.RegisterDeviceInterface<Rs485ComInterface>(DeviceInterfaceId.Rs485, TypeId);
            builder.RegisterType<Archive.ArchiveDataProvider, IArchiveDataProvider>(TypeId, true);
            builder.RegisterType<Archive.ArchiveDataHandler, Core.Archive.IArchiveDataHandler>(TypeId, false);
            builder.RegisterType<DeviceMonitoringDataProvider, IDeviceMonitoringDataProvider>(TypeId, true);
            builder.RegisterType<ParameterSet.MinMaxValueHandler, Core.ParameterSet.IMinMaxValueHandler>(TypeId, false);
            // The same device-information feature class serves both the Modbus TCP and the Modbus
            // TCP-RTU protocols.
            foreach (var protocolId in new[] { ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId })
            {
                builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformationPAC3100,
                    ICommunicationFeatureDeviceInformation>(protocolId, TypeId);
            }
        }
    }

    public class PAC3100Device : Core.Project.Device
    {
        /// <summary>
        /// The parameter set is requested from the type id and passed to the base constructor.
        /// Reading TypeId here registers the type if that has not happened yet.
        /// </summary>
        public PAC3100Device(IRuntime runtime, IDeviceStorage storage, ObjectId objectId,
            IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
            : base(PAC3100.TypeId.GetParameterSetAsync(), runtime, storage, objectId,
            comInterfaceFactory, deviceServiceFactory)
        {
        }
        protected override TypeId GetTypeId() => PAC3100.TypeId;
    }
}
