/*
 * Concrete Modbus TCP communication factory. It exposes the base class's cached Create through
 * IModbusTcpCommunicationFactory and supplies the hook that builds each CommunicationModbusTcp.
 * The new instance gets the transaction-id factory, the feature factory, the client and the
 * dispose callback; the task queue handed to the hook is not passed on. The base class wraps the
 * result in a reference counter and caches it per IP address and port.
 */
using System;
using System.Collections.Concurrent;
using System.Net;

using NodaTime;

using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class ModbusTcpCommunicationFactory : ModbusTcpCommunicationFactoryBase, IModbusTcpCommunicationFactory
    {
        public ModbusTcpCommunicationFactory(
            IClock clock,
            IModbusTcpTransactionIdFactory transactionIdFactory,
            ICommunicationFeatureFactory featureFactory,
            Func<ITaskQueue> taskQueueFactory,
            Func<IPAddress, TcpPort, ICommunicationClientConfiguration, ICommunicationClient> tcpClientFactory
            )
            : base(clock, transactionIdFactory, featureFactory, taskQueueFactory, tcpClientFactory)
        {
        }

        ICommunication IModbusTcpCommunicationFactory.Create(IPAddress ipAddress, TcpPort port, ICommunicationClientConfiguration configuration)
        {
            return Create(ipAddress, port, configuration);
        }
        protected override CommunicationModbus CreateCommunication(ICommunicationClient communicationClient, IModbusTcpTransactionIdFactory transactionIdFactory, ICommunicationFeatureFactory featureFactory, ITaskQueue taskQueue, Action<bool> onDispose)
        {
            return new CommunicationModbusTcp(transactionIdFactory, featureFactory, communicationClient, onDispose);
        }
    }
}
