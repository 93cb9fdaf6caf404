/*
 * Defines the PAC4200 device type and its dependency registrations. The TypeId property registers
 * the type lazily on first read and caches it. Configure uses that id to bind the device project
 * item and its communication interfaces. It then registers archive, monitoring, min/max and
 * message services, plus the communication features and daylight-saving structure factory for both
 * Modbus TCP and Modbus TCP-RTU.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC4200.Archive;
using Siemens.Automation.PMC.Device.PAC4200.Messages;
using Siemens.Automation.PMC.Device.PAC4200.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC4200
{
    public static class PAC4200
    {
        /// <summary>
        /// Holds the cached id; TypeId.Empty means it has not been registered yet.
        /// </summary>
        private static TypeId _typeId;

        // ReSharper disable once MemberCanBePrivate.Global
        public static TypeId TypeId
        {
            get
            {
                // Registration happens only while the cached id is still empty, so later reads
                // return the stored id.
                if (_typeId == TypeId.Empty)
                {
                    // Points the registration back at this class's Configure method and names the
                    // parameter set and the dependencies file it loads.
                    var typeIdInfo = new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(PAC4200),
                        ConfigureMethodName = nameof(Configure),
                        ProductName = culture => "PAC4200",
                        ParameterSetName = "PAC4200",
                        ParameterDependenciesName = "PAC4200_Dependencies.xml"
                    };

                    _typeId = TypeId.Register(5, typeIdInfo);
                }

                return _typeId;
            }
        }

        public static void Configure(IDependencyBuilder builder)
        {
            builder.AddBasicDeviceSupport(TypeId);

            builder.RegisterProjectItem<PAC4200Device>(TypeId);

            // EthernetComInterface is registered twice: once without an interface id and once
            // under the Ethernet id.
            builder.RegisterDeviceInterface<EthernetComInterface>(TypeId);
            builder.RegisterDeviceInterface<EthernetComInterface>(DeviceInterfaceId.Ethernet, TypeId);
            builder.RegisterDeviceInterface<ProfinetModuleComInterface>(DeviceInterfaceId.ProfinetModule, TypeId);
            builder.RegisterDeviceInterface<Rs485ModuleComInterface>(DeviceInterfaceId.Rs485, TypeId);

            builder.RegisterType<ArchiveDataProvider, IArchiveDataProvider>(TypeId, true);
            builder.RegisterType<ArchiveDataHandler, IArchiveDataHandler>(TypeId, false);
            builder.RegisterType<DeviceMonitoringDataProvider, IDeviceMonitoringDataProvider>(TypeId, true);
            builder.RegisterType<MinMaxValueHandler, IMinMaxValueHandler>(TypeId, false);
            builder.RegisterType<MessageLogEntryFactory, IMessageLogEntryFactory>(TypeId, false);

            // Registers the same three features and structure factory for each of the two Modbus
            // protocols.
            foreach (var protocolId in new[] { ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId })
            {
                builder.RegisterCommunicationFeature<CommunicationFeatureDataPointsPAC4200, ICommunicationFeatureDataPoints>(protocolId, TypeId);
                builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformationPAC4200, ICommunicationFeatureDeviceInformation>(protocolId, TypeId);
                builder.RegisterCommunicationFeature<CommunicationFeatureMessages, ICommunicationFeatureMessages>(protocolId, TypeId);
                builder.RegisterStructureFactory<DaylightSavingTableStructureFactory, DaylightSavingTable>(protocolId);
            }
        }
    }
}
