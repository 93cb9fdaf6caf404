/*
 * Registers the 3WA device type and wires its services. TypeId registers the type info on first
 * access and names Configure as the method to call for dependency setup. Configure binds the
 * device item, the Ethernet and Bluetooth interfaces, the Modbus TCP communication features and
 * the breaker displays. It also registers the BssStatus structure factory for both Modbus TCP and
 * Modbus TCP-RTU.
 */
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3WA.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    public static class Sentron3WA
    {
        private static TypeId _typeId;

        public static TypeId TypeId
        {
            get
            {
                // Registration happens only while the cached id is still Empty. Every later read
                // returns the cached id.
                if (_typeId == TypeId.Empty)
                {
                    var typeIdInfoToRegister = new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(Sentron3WA),
                        ConfigureMethodName = nameof(Configure),
                        ProductName = _ => "3WA",
                        ProductIdentifier = new[] { "3WA" },
                        ParameterSetName = "3WA",
                        ParameterDependenciesName = "3WA_Dependencies.xml"
                    };
                    _typeId = TypeId.Register(40, typeIdInfoToRegister);
                }

                return _typeId;
            }
        }

        public static void Configure(IDependencyBuilder builder)
        {
            // Reading TypeId here registers the type if nothing has read it yet.
            builder.AddBasicDeviceSupport(TypeId);
            builder.RegisterProjectItem<Sentron3WADevice>(TypeId);

            // Ethernet is bound both as the default interface for the type and under the explicit
            // Ethernet interface id.
            builder.RegisterDeviceInterface<EthernetComInterface>(TypeId);
            builder.RegisterDeviceInterface<EthernetComInterface>(DeviceInterfaceId.Ethernet, TypeId);

            // A single factory instance is shared by every Bluetooth interface that is resolved.
            builder.RegisterSingletonType<BluetoothCommunicationFactory, IBluetoothCommunicationFactory>();

            builder.RegisterDeviceInterface<BluetoothComInterface>(DeviceInterfaceId.Bluetooth, TypeId);
            builder.RegisterType<MinMaxValueHandler, IMinMaxValueHandler>(TypeId);
            builder.RegisterType<BluetoothService, IBluetoothService>(TypeId);

            builder.RegisterCommunicationFeature<CommunicationFeatureDataPoints, ICommunicationFeatureDataPoints>(
            ModbusTcp.ProtocolId, TypeId);
            builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformationSentron3WA, ICommunicationFeatureDeviceInformation>(
            ModbusTcp.ProtocolId, TypeId);

            builder.RegisterType<Sentron3WABreakerCurrentDisplay, IBreakerCurrentDisplay>(TypeId);
            builder.RegisterType<Sentron3WABreakerStatusDisplay, IBreakerStatusDisplay>(TypeId);

            // BluetoothComInterface reports the TCP-RTU protocol id, so registering both ids lets
            // Ethernet and Bluetooth data decode to the same BssStatus.
            var protocols = new[] { ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId };
            foreach (var protocol in protocols)
            {
                builder.RegisterStructureFactory<BssStatusStructureFactory, BssStatus>(protocol);
            }
        }
    }
}
