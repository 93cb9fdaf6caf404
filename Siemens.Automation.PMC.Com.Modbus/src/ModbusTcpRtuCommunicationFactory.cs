/*
 * Builds Modbus communications for the TCP RTU variant. The constructor passes the clock, the
 * transaction id factory, the feature factory and the factories for task queues and TCP clients to
 * ModbusTcpCommunicationFactoryBase. The CreateCommunication override sets the concrete type by
 * wrapping the client, task queue and dispose callback it receives in a CommunicationModbusTcpRtu.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using System.Net;
    using Core;
    using Core.Com;
    using NodaTime;

    public class ModbusTcpRtuCommunicationFactory : ModbusTcpCommunicationFactoryBase, IModbusTcpRtuCommunicationFactory
    {
        public ModbusTcpRtuCommunicationFactory(IClock clock, IModbusTcpTransactionIdFactory transactionIdFactory, ICommunicationFeatureFactory featureFactory, System.Func<ITaskQueue> taskQueueFactory, System.Func<IPAddress, TcpPort, ICommunicationClientConfiguration, ICommunicationClient> tcpClientFactory) : base(clock, transactionIdFactory, featureFactory, taskQueueFactory, tcpClientFactory)
        {
        }

        /// <summary>
        /// This explicit interface member forwards to the inherited Create, so callers holding
        /// IModbusTcpRtuCommunicationFactory get the same result as callers using the base path.
        /// </summary>
        ICommunication IModbusTcpRtuCommunicationFactory.Create(IPAddress ipAddress, TcpPort port, ICommunicationClientConfiguration configuration) => Create(ipAddress, port, configuration);

        protected override CommunicationModbus CreateCommunication(ICommunicationClient communicationClient, IModbusTcpTransactionIdFactory transactionIdFactory, ICommunicationFeatureFactory featureFactory, ITaskQueue taskQueue, System.Action<bool> onDispose) => new CommunicationModbusTcpRtu(featureFactory, communicationClient, taskQueue, onDispose);
    }
}
