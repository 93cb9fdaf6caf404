/*
 * Registers the PAC2200 device type and wires its services. The first read of TypeId registers the
 * type with its product data and a callback that parses the variant list once the parameter set
 * loads and completes a shared task, which GetVariantsAsync returns. Configure, named in the
 * registration data, binds the device, the Ethernet and RS-485 interfaces, the archive, monitoring
 * and min/max services, and the data-point and device-information features for both Modbus
 * protocols.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC2200.Archive;
using Siemens.Automation.PMC.Device.PAC2200.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PAC2200
{
	public static class PAC2200
    {
        /// <summary>
        /// Stays TypeId.Empty until the first TypeId read registers the type.
        /// </summary>
        private static TypeId _typeId;

        private static readonly TaskCompletionSource<PAC2200Variants> _variants = new TaskCompletionSource<PAC2200Variants>();

        public static TypeId TypeId
        {
            get
            {
                if (_typeId == TypeId.Empty)
                {
                    var data = new TypeIdInfoRegistrationData
                    {
                        // Registration Data
                        ConfigureType = typeof(PAC2200),
                        ConfigureMethodName = nameof(Configure),
                        // PMC Data
                        ProductName = culture => "PAC2200",
                        ProductIdentifier = new[] { "PAC2200", "PAC2200CLP" },
                        ParameterSetName = "PAC2200",
                        ParameterDependenciesName = "PAC2200_Dependencies.xml",
                        OnParameterSetLoadedAsync = p => {
                            // SetResult can complete the task only once; a second call would throw
                            // InvalidOperationException.
                            _variants.SetResult(PAC2200Variants.Load("PAC2200Variants.xml"));
                            return Task.CompletedTask;
                        }
                    };
                    _typeId = TypeId.Register(20, data);
                }
                return _typeId;
            }
        }

        public static Task<PAC2200Variants> GetVariantsAsync()
        {
            // Reading TypeId forces registration first, so the callback that completes the task
            // exists before callers await it.
            var typeId = TypeId;
            return _variants.Task;
        }

        public static void Configure(IDependencyBuilder builder)
        {
            builder.AddBasicDeviceSupport(TypeId);
            builder.RegisterProjectItem<PAC2200Device>(TypeId);

            builder.RegisterDeviceInterface<EthernetComInterface>(TypeId);
            // The Ethernet interface is registered both without an interface id and under
            // DeviceInterfaceId.Ethernet.
            builder.RegisterDeviceInterface<EthernetComInterface>(DeviceInterfaceId.Ethernet, TypeId);
            builder.RegisterDeviceInterface<Rs485ComInterface>(DeviceInterfaceId.Rs485, TypeId);

            builder.RegisterType<ArchiveDataProvider, IArchiveDataProvider>(TypeId, true);
            builder.RegisterType<ArchiveDataHandler, IArchiveDataHandler>(TypeId, false);

            builder.RegisterType<DeviceMonitoringDataProvider, IDeviceMonitoringDataProvider>(TypeId, true);

            // ParameterSet
            builder.RegisterType<MinMaxValueHandler, IMinMaxValueHandler>(TypeId, false);

            ProtocolId[] protocolIds = {
                ModbusTcp.ProtocolId,
                ModbusTcpRtu.ProtocolId
            };

            // Modbus TCP and Modbus TCP-RTU each get the same two communication features.
            foreach (var protocolId in protocolIds)
            {
                builder.RegisterCommunicationFeature<CommunicationFeatureDataPointsPAC2200, ICommunicationFeatureDataPoints>(protocolId, TypeId);
                builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformationPAC2200, ICommunicationFeatureDeviceInformation>(protocolId, TypeId);
            }
        }
    }
}
