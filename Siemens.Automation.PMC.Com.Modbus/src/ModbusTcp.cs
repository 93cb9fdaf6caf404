using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public static class ModbusTcp
    {
        /// <summary>
        /// Stays ProtocolId.Empty until first read; the getter then registers id 1 together with
        /// this class's Configure method and caches the result.
        /// </summary>
        private static ProtocolId _protocolId;
        public static ProtocolId ProtocolId
        {
            get
            {
                if (_protocolId == ProtocolId.Empty)
                {
                    var data = new ProtocolIdInfoRegistrationData
                    {
                        ConfigureType = typeof(ModbusTcp),
                        ConfigureMethodName = nameof(ModbusTcp.Configure),
                        Name = "ModbusTcp",
                    };
                    _protocolId = ProtocolId.Register(1, data);
                }
                return _protocolId;
            }
        }

        /// <summary>
        /// Registers the TCP communication and transaction-id factories as singletons, and the
        /// gateway feature for this protocol. It then runs the shared Modbus setup followed by the
        /// protocol-specific setup.
        /// </summary>
        public static void Configure(IDependencyBuilder builder)
        {
            builder.RegisterSingletonType<ModbusTcpCommunicationFactory, IModbusTcpCommunicationFactory>();
            builder.RegisterSingletonType<ModbusTcpTransactionIdFactory, IModbusTcpTransactionIdFactory>();

            builder.RegisterCommunicationFeature<CommunicationFeatureModbusGateway, ICommunicationFeatureModbusGateway>(ProtocolId, TypeId.Empty);

            Modbus.Configure(builder);

            Modbus.Configure(builder, ProtocolId);
        }
    }
}
