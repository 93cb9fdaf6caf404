/*
 * Registers the Modbus RTU-over-TCP protocol, which ModbusRtuComInterface reports as its protocol.
 * The id is registered lazily as 2 and is linked to this class's Configure method. Configure
 * registers the RTU communication factory and the gateway feature, then runs the shared and
 * protocol-specific Modbus setup.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public static class ModbusTcpRtu
    {
        private static ProtocolId _protocolId;
        public static ProtocolId ProtocolId
        {
            get
            {
                // Registration happens on the first read only; later reads return the cached id.
                if (_protocolId == ProtocolId.Empty)
                {
                    var data = new ProtocolIdInfoRegistrationData
                    {
                        ConfigureType = typeof(ModbusTcpRtu),
                        ConfigureMethodName = nameof(ModbusTcpRtu.Configure),
                        Name = "ModbusTcpRtu",
                    };
                    _protocolId = ProtocolId.Register(2, data);
                }
                return _protocolId;
            }
        }

        public static void Configure(IDependencyBuilder builder)
        {
            builder.RegisterSingletonType<ModbusTcpRtuCommunicationFactory, IModbusTcpRtuCommunicationFactory>();

            builder.RegisterCommunicationFeature<CommunicationFeatureModbusGateway, ICommunicationFeatureModbusGateway>(ProtocolId, TypeId.Empty);

            Modbus.Configure(builder);

            Modbus.Configure(builder, ProtocolId);
        }
    }
}
