/*
 * Registers the COM800 device type and its services with the dependency builder. The TypeId getter
 * registers the type on its first read and caches the result. Unlike COM100, this registration has
 * no parameter-set callback, so the BDS parameter set is used as loaded. Configure follows the
 * same sequence as COM100: device item, interfaces, helper types, per-protocol features, then
 * COMx00.Configure.
 */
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
    public static class COM800
    {
        private static TypeId _typeId;

        /// <summary>
        /// Type identification
        /// </summary>
        public static TypeId TypeId
        {
            get
            {
                // Registration happens only while the cached id is still TypeId.Empty.
                if (_typeId == TypeId.Empty)
                {
                    // ConfigureMethodName refers to the Configure method below by string, so
                    // renaming that method means updating this value too.
                    TypeIdInfoRegistrationData data = new TypeIdInfoRegistrationData()
                    {
                        ConfigureType = typeof(COM800),
                        ConfigureMethodName = "Configure",
                        ProductName = culture => "COM800",
                        ParameterSetName = "BDS",
                        ParameterDependenciesName = "BDS_Dependencies.xml"
                    };
                    _typeId = TypeId.Register(10, data);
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
            // The COM800Device constructor and its GetTypeId both read COM800.TypeId.
            builder.RegisterProjectItem<COM800Device>(TypeId);

            // Register for supported ComInterface types
            builder.RegisterDeviceInterface<EthernetComInterface>(TypeId);
            builder.RegisterDeviceInterface<EthernetComInterface>(DeviceInterfaceId.Ethernet, TypeId);
            builder.RegisterDeviceInterface<ProfinetModuleComInterface>(DeviceInterfaceId.ProfinetModule, TypeId);
            builder.RegisterDeviceInterface<Rs485ModuleComInterface>(DeviceInterfaceId.Rs485, TypeId);

            builder.RegisterType<MessageLogEntryFactory, Siemens.Automation.PMC.Core.Com.IMessageLogEntryFactory>(TypeId, false); 
            builder.RegisterType<DeviceMonitoringDataProvider, Siemens.Automation.PMC.Core.Com.IDeviceMonitoringDataProvider>(TypeId, false); 
            builder.RegisterType<MinMaxValueHandler, Siemens.Automation.PMC.Core.ParameterSet.IMinMaxValueHandler>(TypeId, false);
            // The messages and device information features are registered once for each of the two
            // Modbus protocol ids.
            foreach (var protocol in new[] { ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId })
            {                              
                builder.RegisterCommunicationFeature<CommunicationFeatureMessages, Core.Com.ICommunicationFeatureMessages>(protocol, TypeId);
                builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformationCOMx00, Core.Com.ICommunicationFeatureDeviceInformation>(protocol, TypeId);
            }

            // Adds the breaker entry structure factories that both device types share.
            COMx00.Configure(builder);
        }
    }
}
