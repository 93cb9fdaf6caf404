/*
 * Registers the POWERCENTER 1000 device type and wires its services into the dependency builder.
 * The TypeId getter registers the type on first access and caches the result, and that
 * registration names Configure as the method to call. Configure then adds basic device support,
 * the project item, parameter dependencies, per-protocol structure factories and communication
 * features, and the Bluetooth and Ethernet interfaces together with the device-specific Modbus TCP
 * factory.
 */
using NodaTime.Extensions;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PowerCenter1000.Messages;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    public static class PowerCenter1000
    {
        private static TypeId _typeId;

        public static TypeId TypeId
        {
            get
            {
                // Registration with number 32 happens on the first read while _typeId still equals
                // TypeId.Empty; later reads return the stored value.
                if (_typeId == TypeId.Empty)
                {
                    _typeId = TypeId.Register(32, new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(PowerCenter1000),
                        ConfigureMethodName = nameof(Configure),
                        ProductName = culture => "POWERCENTER 1000",
                        ProductIdentifier = new[] { @"powercenter1000", @"POWERCENTER 1000" },
                        ParameterSetName = "PowerCenter1000",
                        ParameterDependenciesName = "PowerCenter1000_Dependencies.xml",
                    });
                }

                return _typeId;
            }
        }

        public static void Configure(IDependencyBuilder builder)
        {
            builder.AddBasicDeviceSupport(TypeId, typeof(PowerCenter1000).Namespace);
            builder.RegisterProjectItem<PowerCenter1000Device>(TypeId);
            builder.RegisterParameterDependencies(TypeId);

            // Both Modbus TCP and Modbus TCP RTU get the same discovery, data-point,
            // device-information, message and delayed-acknowledge status registrations.
            var protocols = new[] {
                ModbusTcp.ProtocolId,
                ModbusTcpRtu.ProtocolId,
            };
            foreach (var protocol in protocols)
            {
                builder.RegisterStructureFactory<DiscoveredEndDeviceFactory, DiscoveredEndDevice>(protocol);
                builder.RegisterCommunicationFeature<CommunicationFeatureDataPointsPowerCenter1000, ICommunicationFeatureDataPoints>(protocol, TypeId);
                builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation>(protocol, TypeId);
                builder.RegisterCommunicationFeature<CommunicationFeatureMessages, ICommunicationFeatureMessages>(protocol, TypeId);
                builder.RegisterStructureFactory<DelayedAcknowledgeCommandStatusStructureFactory, DelayedAcknowledgeCommandStatus>(protocol);
            }
            
            builder.RegisterSingletonType<BluetoothCommunicationFactory, IBluetoothCommunicationFactory>();
            // Bluetooth is registered once without an interface id and once under
            // DeviceInterfaceId.Bluetooth.
            builder.RegisterDeviceInterface<BluetoothComInterface>(TypeId);
            builder.RegisterDeviceInterface<BluetoothComInterface>(DeviceInterfaceId.Bluetooth, TypeId);
            builder.RegisterDeviceInterface<EthernetComInterface>(DeviceInterfaceId.Ethernet, TypeId);
            // This singleton registration routes creation of Modbus TCP connections through the
            // device-specific factory.
            builder.RegisterSingletonType<ModbusTcpCommunicationFactoryPowerCenter1000, IModbusTcpCommunicationFactory>();
        }
    }
}
