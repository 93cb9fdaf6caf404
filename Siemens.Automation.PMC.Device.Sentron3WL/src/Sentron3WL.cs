/*
 * Registers the 3WL device type and wires its services into the dependency builder. Reading TypeId
 * registers the type on first access, naming Configure as the setup method. The registration also
 * hooks a callback that loads the variant list once the parameter set is loaded. GetVariantsAsync
 * hands out a task that completes only after that callback runs. Configure registers device,
 * display, archive and message services. For each Modbus protocol it also registers communication
 * features and the structure factories that decode raw bytes into breaker types.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3WL.Archive;
using Siemens.Automation.PMC.Device.Sentron3WL.Messages;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public static class Sentron3WL
    {
        private static TypeId _typeId;

        public static TypeId TypeId
        {
            get
            {
                // Lazy registration: TypeId.Empty marks the not-yet-registered state, so the first
                // reader registers and later readers get the cached id.
                if (_typeId == TypeId.Empty)
                {
                    _typeId = TypeId.Register(6, new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(Sentron3WL),
                        ConfigureMethodName = nameof(Configure),

                        ProductName = _ => "3WL",
                        ProductIdentifier = new [] { "3WL", "SENTRON WL" },
                        ParameterSetName = "3WL",
                        ParameterDependenciesName = "3WL_Dependencies.xml",

                        OnParameterSetLoadedAsync = p =>
                        {
                            // Completes the shared variants task. SetResult throws if the task is
                            // already completed, so this path must run at most once.
                            _variants.SetResult(Sentron3WLVariants.Load("3WLVariants.xml"));
                            return Task.CompletedTask;
                        }
                    });
                }

                return _typeId;
            }
        }

        /// <summary>
        /// Created with the class, so it exists before the registration callback can complete it.
        /// </summary>
        private static readonly TaskCompletionSource<Sentron3WLVariants> _variants =
            new TaskCompletionSource<Sentron3WLVariants>();

        /// <summary>
        /// Reads TypeId only for its side effect, so the loading callback is registered before
        /// anyone waits on the returned task.
        /// </summary>
        public static Task<Sentron3WLVariants> GetVariantsAsync()
        {
            // ReSharper disable once UnusedVariable
            var _ = TypeId;

            return _variants.Task;
        }

        public static void Configure(IDependencyBuilder builder)
        {
            // generic parts
            builder.AddBasicDeviceSupport(TypeId);
            // Sentron3WLDevice is the project item type created for this type id.
            builder.RegisterProjectItem<Sentron3WLDevice>(TypeId);

            // IPropertyValueToStorageMapping
            builder.RegisterType<PropertyValueToStorageMappingSentron3WL, IPropertyValueToStorageMapping>(TypeId);

            // IComInterface
            builder.RegisterDeviceInterface<Com35ComInterface>(TypeId);
            // The unqualified registration above and the Ethernet one both use Com35; RS-485 uses
            // Com16.
            builder.RegisterDeviceInterface<Com35ComInterface>(DeviceInterfaceId.Ethernet, TypeId);
            builder.RegisterDeviceInterface<Com16ComInterface>(DeviceInterfaceId.Rs485, TypeId);

            // IDeviceMonitoringDataProvider
            builder.RegisterType<DeviceMonitoringDataProvider, IDeviceMonitoringDataProvider>(TypeId);

            // IArchiveDataProvider
            builder.RegisterType<ArchiveDataProvider, IArchiveDataProvider>(TypeId, true);
            builder.RegisterType<ArchiveDataHandler, Core.Archive.IArchiveDataHandler>(TypeId);

            // IDeviceMonitoringDataProvider
            builder.RegisterType<DeviceMonitoringDataProvider, IDeviceMonitoringDataProvider>(TypeId, true);

            // IDeviceSpecificDataPointSupport
            builder.RegisterType<DeviceSpecificDataPointSupport, IDeviceSpecificDataPointSupport>(TypeId);

            // Binds the 3WL-specific breaker status and current displays to this type id.
            builder.RegisterType<Sentron3WLBreakerStatusDisplay, IBreakerStatusDisplay>(TypeId);
            builder.RegisterType<Sentron3WLBreakerCurrentDisplay, IBreakerCurrentDisplay>(TypeId);

            builder.RegisterType<MessageLogEntryFactory, IMessageLogEntryFactory>(TypeId);
            builder.RegisterType<Sentron3WLEventOidFormatter, IEventOidFormatter>(TypeId);

            builder.RegisterType<MinMaxValueHandler, Core.ParameterSet.IMinMaxValueHandler>(TypeId);

            // communication features
            var communicationFeatures = new[] {ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId};

            // The same features and structure factories are registered once per protocol, for
            // Modbus TCP and Modbus TCP RTU alike.
            foreach (var communicationFeature in communicationFeatures)
            {
                builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformation3WL,
                        Core.Com.ICommunicationFeatureDeviceInformation>(communicationFeature, TypeId);

                builder.RegisterCommunicationFeature<CommunicationFeatureMessages,
                    Core.Com.ICommunicationFeatureMessages>(communicationFeature, TypeId);

                builder.RegisterCommunicationFeature<CommunicationFeatureDataPoints3WL,
                    Core.Com.ICommunicationFeatureDataPoints>(communicationFeature, TypeId);

                // structure factories
                builder.RegisterStructureFactory<StatusCBreakerStructureFactory, StatusCBreaker>(communicationFeature);
                // Each line pairs a structure factory with the type its Get returns.
                builder.RegisterStructureFactory<BreakerNotAcknowledgedTripStatusStructureFactory, BreakerNotAcknowledgedTripStatus>(communicationFeature);
                builder.RegisterStructureFactory<BreakerWarningStatusStructureFactory, BreakerWarningStatus>(communicationFeature);
                builder.RegisterStructureFactory<BreakerSetpointStatusStructureFactory, BreakerSetpointStatus>(communicationFeature);
                builder.RegisterStructureFactory<BreakerMessageStructureFactory, BreakerMessage>(communicationFeature);
                builder.RegisterStructureFactory<BreakerStringStructureFactory, BreakerString>(communicationFeature);
                builder.RegisterStructureFactory<StatusCubicleBusModuleStructureFactory, StatusCubicleBusModule>(communicationFeature);
            }
        }
    }
}
