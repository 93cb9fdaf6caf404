/*
 * Registers the Modbus services with the dependency builder. The single-argument overload adds the
 * gateway service as one shared instance. The protocol overload binds the TCP com interface, the
 * data-point feature and a structure factory for each listed data type to the protocol id it is
 * given.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public static class Modbus
    {
        public static void Configure(IDependencyBuilder builder)
        {
            builder.RegisterSingletonType<ModbusGatewayService, IModbusGatewayService>();
        }

        public static void Configure(IDependencyBuilder builder, ProtocolId protocolId)
        {
            // The same ModbusTcpComInterface type is bound for whichever protocol id is passed in.
            builder.RegisterType<ModbusTcpComInterface, IComInterface>(protocolId);
            builder.RegisterCommunicationFeature<CommunicationFeatureDataPoints, ICommunicationFeatureDataPoints>(protocolId, TypeId.Empty);
            builder.RegisterType<ModbusStructureFactory, IModbusStructureFactory>(false);
            builder.RegisterStructureFactory<ByteArrayStructureFactory, byte[]>(protocolId);
            builder.RegisterStructureFactory<DeviceVersionStructureFactory, DeviceVersion>(protocolId);
            builder.RegisterStructureFactory<DelayedAcknowledgeCommandStatusStructureFactory, DelayedAcknowledgeCommandStatus>(protocolId);
            builder.RegisterStructureFactory<DiagnosticsAndStatusStructureFactory, DiagnosticsAndStatus>(protocolId);
            builder.RegisterStructureFactory<Im0DataStructureFactory, Im0Data>(protocolId);
            builder.RegisterStructureFactory<Im1DataStructureFactory, Im1Data>(protocolId);
            builder.RegisterStructureFactory<NConductorModuleParameterStructureFactory, NConductorModuleParameter>(protocolId);
        }
    }
}
