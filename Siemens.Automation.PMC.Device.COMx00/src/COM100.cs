/*
 * Registers the COM100 device type and the services the dependency builder creates for it. The
 * TypeId getter registers the type on its first read and caches the result. The registration data
 * names Configure as the setup method and adjusts the shared BDS parameter set after it loads, so
 * that the COM100 variant and firmware entries are offered. Configure registers the device class,
 * three communication interfaces, helper types and per-protocol features, then calls
 * COMx00.Configure to add the breaker entry structure factories.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00.ParameterSet;
using Siemens.Automation.PMC.Device.Sentron3VA.Messages;

namespace Siemens.Automation.PMC.Device.COMx00
{
	/// <summary>
	/// Type identification
	/// </summary>
	public static class COM100
    {
        /// <summary>
        /// Stays TypeId.Empty until the getter below first runs, then holds the registered id.
        /// </summary>
        private static TypeId _typeId;

        /// <summary>
        /// Type identification
        /// </summary>
        public static TypeId TypeId
        {
            get
            {
                // Only a read that finds TypeId.Empty registers; later reads return the cached id.
                if (_typeId == TypeId.Empty)
                {
                    // ConfigureMethodName refers to the Configure method below by string, so
                    // renaming that method means updating this value too.
                    TypeIdInfoRegistrationData data = new TypeIdInfoRegistrationData()
                    {
                        ConfigureType = typeof(COM100),
                        ConfigureMethodName = "Configure",
                        ProductName = culture => "COM100",
                        ParameterSetName = "BDS",
                        ParameterDependenciesName = "BDS_Dependencies.xml",
                        OnParameterSetLoadedAsync = parameterSet =>
                        {
                            // Only the COM100 variant entries stay selectable; the two general
                            // entries are hidden.
                            var variants = parameterSet.DropDownCollectionTree.Get<Core.ParameterSet.DropDownList>("VariantList");
                            variants.GetItemByName("VariantList_1").Hidden = true;
                            variants.GetItemByName("VariantList_2_UL").Hidden = true;
                            variants.GetItemByName("VariantList_COM100_1").Hidden = false;
                            variants.GetItemByName("VariantList_COM100_2_UL").Hidden = false;

                            // These two firmware entries are hidden, so they cannot be chosen for
                            // a COM100; its own entry is shown instead.
                            var firmwares = parameterSet.DropDownCollectionTree.Get<Core.ParameterSet.DropDownList>("FirmwareList");
                            firmwares.GetItemByName("FW_1.0").Hidden = true;
                            firmwares.GetItemByName("FW_2.0").Hidden = true;
                            firmwares.GetItemByName("FW_COM100_1.0").Hidden = false;

                            parameterSet.PropertyTree.Get<Core.ParameterSet.Property>("DeviceType").Default = "COM100";
                            // The default variant is taken from the value of the COM100_1 entry,
                            // so the default matches one of the entries left visible above.
                            parameterSet.PropertyTree.Get<Core.ParameterSet.Property>("Variant").Default = variants.GetValueByName("VariantList_COM100_1");

                            parameterSet.ChannelTree.Get<Core.ParameterSet.ParameterSetItem>("LocalDeviceState").Hidden = true;
                            // The callback does no asynchronous work, so it returns an already
                            // completed task.
                            return Task.CompletedTask;
                        }
                    };
                    _typeId = TypeId.Register(9, data);
                }

                return _typeId;
            }
        }

        /// <summary>
        /// Builds dependent instances in the dependency hierarchy
        /// </summary>
        /// <param name="builder">Dependency builder</param>
        public static void Configure(Siemens.Automation.PMC.Core.IDependencyBuilder builder)
        {
            builder.AddBasicDeviceSupport(TypeId);
            // COM100Device is the project item created for this type; its constructor reads
            // COM100.TypeId, which runs the lazy registration if it has not happened yet.
            builder.RegisterProjectItem<COM100Device>(TypeId);

            // Register for supported ComInterface types
            builder.RegisterDeviceInterface<EthernetComInterface>(TypeId);
            // Ethernet is registered both without an interface id and under
            // DeviceInterfaceId.Ethernet, while PROFINET and RS-485 are registered only under
            // their own ids.
            builder.RegisterDeviceInterface<EthernetComInterface>(DeviceInterfaceId.Ethernet, TypeId);
            builder.RegisterDeviceInterface<ProfinetModuleComInterface>(DeviceInterfaceId.ProfinetModule, TypeId);          
            builder.RegisterDeviceInterface<Rs485ModuleComInterface>(DeviceInterfaceId.Rs485, TypeId);

            builder.RegisterType<MessageLogEntryFactory, Siemens.Automation.PMC.Core.Com.IMessageLogEntryFactory>(TypeId, false); 
            builder.RegisterType<DeviceMonitoringDataProvider, Siemens.Automation.PMC.Core.Com.IDeviceMonitoringDataProvider>(TypeId, false); 
            builder.RegisterType<MinMaxValueHandler, Siemens.Automation.PMC.Core.ParameterSet.IMinMaxValueHandler>(TypeId, false);
            // Both the Modbus TCP and the TCP/RTU protocol ids get the same messages and device
            // information features.
            foreach (var protocol in new[] { ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId })
            {
                builder.RegisterCommunicationFeature<Sentron3VA.Messages.CommunicationFeatureMessages, Core.Com.ICommunicationFeatureMessages>(protocol, TypeId);
                builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformationCOMx00, Core.Com.ICommunicationFeatureDeviceInformation>(protocol, TypeId);
            }

            // Runs last to add the BreakerEntry and BreakerEntry[] structure factories for the
            // same two protocols.
            COMx00.Configure(builder);
        }
    }
}
