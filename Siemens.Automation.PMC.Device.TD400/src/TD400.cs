/*
 * Defines the TD400 device type and wires its services into the dependency builder. TypeId
 * registers the type lazily and points registration back at Configure. Configure binds the project
 * item, the parameter dependencies, the Bluetooth communication pieces, this assembly's device
 * actions and the Modbus communication features. It also registers the Bluetooth com interface as
 * the front side bus interface for 3VA and 3WL devices. The 3VA also gets the TD400 data-point
 * feature over front side bus, so these devices communicate through the TD400.
 */
using System.Reflection;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.Modbus;

namespace Siemens.Automation.PMC.Device.TD400
{
    public static class TD400
    {
        private static TypeId _typeId;

        public static TypeId TypeId
        {
            get
            {
                // Registration happens only while the cached id is still empty, and later reads
                // return the stored id.
                if (_typeId == TypeId.Empty)
                {
                    var registrationData = new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(TD400),
                        ConfigureMethodName = nameof(Configure),
                        ProductName = culture => "TD400",
                        ParameterSetName = "TD400",
                        ParameterDependenciesName = "TD400_Dependencies.xml",
                    };
                    _typeId = TypeId.Register(26, registrationData);
                }
                return _typeId;
            }
        }

        public static void Configure(IDependencyBuilder builder)
        {
            builder.RegisterProjectItem<TD400Device>(TypeId);

            builder.RegisterParameterDependencies(TypeId);

            builder.RegisterSingletonType<BluetoothCommunicationFactory, IBluetoothCommunicationFactory>();
            builder.RegisterDeviceInterface<BluetoothComInterface>(TypeId);
            builder.RegisterDeviceInterface<BluetoothComInterface>(DeviceInterfaceId.Bluetooth, TypeId);
            builder.RegisterType<BluetoothService, IBluetoothService>(TypeId, notAutoResolve: false);
            builder.RegisterType<DefaultCustomPduLength, ICustomPduLength>(notAutoResolve: false);

            builder.RegisterDeviceActions(typeof(TD400).GetTypeInfo().Assembly, TypeId);

            builder.RegisterCommunicationFeature<CommunicationFeatureDeviceInformationTD400, ICommunicationFeatureDeviceInformation>(ModbusTcpRtu.ProtocolId, TypeId);
            builder.RegisterCommunicationFeature<CommunicationFeatureDataPointsTD4003VA, ICommunicationFeatureDataPoints>(ModbusTcpRtu.ProtocolId, TypeId);

            // 3VA devices on the front side bus use the TD400 data-point feature, which allows
            // multi-register reads when the TD400 firmware permits them.
            builder.RegisterCommunicationFeature<CommunicationFeatureDataPointsTD4003VA, ICommunicationFeatureDataPoints>(ModbusTcpRtu.ProtocolId, Sentron3VA.Sentron3VA.TypeId, DeviceInterfaceId.FrontSideBus);
            foreach (var device in new[] { Sentron3VA.Sentron3VA.TypeId, Sentron3WL.Sentron3WL.TypeId })
            {
                builder.RegisterDeviceInterface<BluetoothComInterface>(DeviceInterfaceId.FrontSideBus, device);
            }

        }
    }
}
