/*
 * Registers the "5ST AUX COM" device type under number 33 the first time TypeId is read, and
 * caches the result. Configure, which the registration names as its configure method, binds this
 * type id to its services. These are basic device support, the project item, parameter
 * dependencies, the AUX COM breaker status display, the end-device com interface, and three Modbus
 * TCP communication features taken from PowerCenter1000.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.EndDevice;
using Siemens.Automation.PMC.Device.PowerCenter1000;
using Siemens.Automation.PMC.Device.PowerCenter1000.Messages;

namespace Siemens.Automation.PMC.Device.AuxCom
{
    public static class AuxCom
    {
        private static TypeId _typeId;
        public static TypeId TypeId
        {
            get
            {
                // TypeId.Empty marks "not registered yet", so only the first read calls Register
                // and later reads return the cached id.
                if (_typeId == TypeId.Empty)
                {
                    // ConfigureType together with the string "Configure" points at the static
                    // method below, so renaming that method also requires changing this value.
                    var info = new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(AuxCom),
                        ConfigureMethodName = "Configure",
                        ProductName = culture => "5ST AUX COM",
                        ParameterSetName = "AuxCom",
                        ParameterDependenciesName = "AuxCom_Dependencies.xml"
                    };
                    _typeId = TypeId.Register(33, info);
                }
                return _typeId;
            }
        }

        public static void Configure(IDependencyBuilder builder)
        {
            builder.AddBasicDeviceSupport(TypeId);
            builder.RegisterProjectItem<AuxComDevice>(TypeId);
            builder.RegisterParameterDependencies(TypeId);

            
            builder.RegisterType<AuxComBreakerStatusDisplay, IBreakerStatusDisplay>(TypeId, registerAlsoBaseType: false);
            builder.RegisterDeviceInterface<EndDeviceComInterface>(TypeId);
            // The same com interface type is registered a second time under the Zigbee interface
            // id, next to the default registration above.
            builder.RegisterDeviceInterface<EndDeviceComInterface>(DeviceInterfaceId.Zigbee, TypeId);
            // The data point, device information and message features are all bound to the Modbus
            // TCP protocol for this type id.
            builder.RegisterCommunicationFeature<CommunicationFeatureDataPointsPowerCenter1000, ICommunicationFeatureDataPoints>(ModbusTcp.ProtocolId, TypeId);
            builder.RegisterCommunicationFeature<PowerCenter1000.CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation>(ModbusTcp.ProtocolId, TypeId);
            builder.RegisterCommunicationFeature<CommunicationFeatureMessages, ICommunicationFeatureMessages>(ModbusTcp.ProtocolId, TypeId);
            // This structure factory and the singleton below are keyed by protocol or interface
            // only, not by this type id.
            builder.RegisterStructureFactory<DelayedAcknowledgeCommandStatusStructureFactory, DelayedAcknowledgeCommandStatus>(ModbusTcp.ProtocolId);
            builder.RegisterSingletonType<ModbusTcpCommunicationFactoryPowerCenter1000, IModbusTcpCommunicationFactory>();
        }
    }
}
