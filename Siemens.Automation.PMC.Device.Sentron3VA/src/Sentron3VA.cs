/*
 * Registers the 3VA breaker type and its services with the framework. The TypeId getter registers
 * the type once, on first read, with product names, parameter set names and a callback. That
 * callback loads the variant table once the parameter set is loaded. GetVariantsAsync reads TypeId
 * so that registration has happened, then returns a task that completes when the callback runs.
 * Configure binds the device, its COM060 interface and its service types to the type id. It then
 * registers communication features and structure factories for both Modbus TCP and Modbus TCP RTU.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Device.Sentron3VA.Archive;
using Siemens.Automation.PMC.Device.Sentron3VA.Messages;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public static class Sentron3VA
	{
		public static class FileId
		{
			/// <summary>
			/// Built from DeviceId and its own stream id.
			/// </summary>
			public static readonly SystemFileFileId TripLog = new SystemFileFileId(DeviceId, new SystemFileStreamId(3));
		}

		public static readonly SystemFileDeviceId DeviceId = new SystemFileDeviceId(1);

		/// <summary>
		/// Stays Empty until the first read of TypeId, which registers the type.
		/// </summary>
		private static TypeId _typeId;

		/// <summary>
		/// Completed by the parameter-set callback. SetResult throws if the source is already
		/// completed, so the callback may complete it only once.
		/// </summary>
		private static readonly TaskCompletionSource<Sentron3VAVariants> _variants = new TaskCompletionSource<Sentron3VAVariants>();

		public static TypeId TypeId
		{
			get
			{
				// Registration runs only while no id is stored; later reads return the saved id.
				if (_typeId == TypeId.Empty)
				{
					_typeId = TypeId.Register(8, new TypeIdInfoRegistrationData
					{
						ConfigureType = typeof(Sentron3VA),
						ConfigureMethodName = "Configure",
						ProductName = (CultureInfo _) => "3VA",
						ProductIdentifier = new string[2] { "3VA", "COM060" },
						ParameterSetName = "MCCB",
						ParameterDependenciesName = "MCCB_Dependencies.gen.xml",
						OnParameterSetLoadedAsync = delegate (Core.ParameterSet.ParameterSet parameterSet)
						{
							// Loads the variants from the zipped resource against the loaded
							// parameter set, releasing every caller awaiting GetVariantsAsync.
							_variants.SetResult(Sentron3VAVariants.LoadFromResource(parameterSet, "MCCBVariants.xml.zip"));
							return Task.CompletedTask;
						}
					});
				}
				return _typeId;
			}
		}

		public static Task<Sentron3VAVariants> GetVariantsAsync()
		{
			// The discarded read forces registration. Without it, the callback that completes
			// _variants might never be wired up.
			_ = TypeId;
			return _variants.Task;
		}

		public static void Configure(IDependencyBuilder builder)
		{
			builder.AddBasicDeviceSupport(TypeId);
			builder.RegisterProjectItem<Sentron3VADevice>(TypeId);
			// The interface is registered twice: once for the type id alone, and once for the
			// Com060 interface id with the type id.
			builder.RegisterDeviceInterface<Com060ComInterface>(TypeId);
			builder.RegisterDeviceInterface<Com060ComInterface>(DeviceInterfaceId.Com060, TypeId);
			// The only registration here not tied to TypeId.
			builder.RegisterType<Sentron3VADeviceActionConfigurationDefault, ISentron3VADeviceActionConfiguration>(single: false);
			builder.RegisterType<ArchiveDataProvider, IArchiveDataProvider>(TypeId, single: true);
			builder.RegisterType<ArchiveDataHandler, IArchiveDataHandler>(TypeId, single: false);
			builder.RegisterType<DeviceMonitoringDataProvider, IDeviceMonitoringDataProvider>(TypeId, single: true);
			builder.RegisterType<DeviceSpecificDataPointSupport, IDeviceSpecificDataPointSupport>(TypeId, single: false);
			builder.RegisterType<MessageLogEntryFactory, IMessageLogEntryFactory>(TypeId, single: false);
			builder.RegisterType<MinMaxValueHandler, IMinMaxValueHandler>(TypeId, single: false);
			builder.RegisterType<ValueVerifier, IValueVerifier>(TypeId, single: false);
			builder.RegisterType<Sentron3VABreakerStatusDisplay, IBreakerStatusDisplay>(TypeId, single: false);
			builder.RegisterType<Sentron3VABreakerCurrentDisplay, IBreakerCurrentDisplay>(TypeId, single: false);
			ProtocolId[] array = new ProtocolId[2]
			{
				ModbusTcp.ProtocolId,
				ModbusTcpRtu.ProtocolId
			};
			// The same features and factories are registered for each protocol, so both protocols
			// behave the same.
			for (int i = 0; i < array.Length; i++)
			{
				ProtocolId protocolId = array[i];
				builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformation3VA, ICommunicationFeatureDeviceInformation>(protocolId, TypeId);
				builder.RegisterCommunicationFeature<CommunicationFeatureFile, ICommunicationFeatureFile>(protocolId, TypeId);
				builder.RegisterCommunicationFeature<CommunicationFeatureMessages, ICommunicationFeatureMessages>(protocolId, TypeId);
				builder.RegisterCommunicationFeature<CommunicationFeatureDataPoints3VA, ICommunicationFeatureDataPoints>(protocolId, TypeId);
				// The structure factories are keyed by protocol only, not by TypeId.
				builder.RegisterStructureFactory<BreakerProfileStatusStructureFactory, BreakerProfileStatus>(protocolId);
				builder.RegisterStructureFactory<DelayedAcknowledgeCommandStatusStructureFactory, DelayedAcknowledgeCommandStatus>(protocolId);
			}
		}
	}
}
