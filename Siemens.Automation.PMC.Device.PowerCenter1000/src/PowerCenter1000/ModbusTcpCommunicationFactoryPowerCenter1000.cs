/*
 * Modbus TCP communication factory whose only change to the base factory is the communication
 * object it creates: CreateCommunication returns a CommunicationModbusTcpPowerCenter1000, so
 * connections made through it get the device's data-log and delayed-acknowledge handling.
 */
using System;
using System.Net;
using NodaTime;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    public class ModbusTcpCommunicationFactoryPowerCenter1000 : ModbusTcpCommunicationFactory
    {
        public ModbusTcpCommunicationFactoryPowerCenter1000(IClock clock, IModbusTcpTransactionIdFactory transactionIdFactory, ICommunicationFeatureFactory featureFactory, Func<ITaskQueue> taskQueueFactory, Func<IPAddress, TcpPort, ICommunicationClientConfiguration, ICommunicationClient> tcpClientFactory)
            : base(clock, transactionIdFactory, featureFactory, taskQueueFactory, tcpClientFactory)
        {
        }

        protected override CommunicationModbus CreateCommunication(ICommunicationClient communicationClient, IModbusTcpTransactionIdFactory transactionIdFactory, ICommunicationFeatureFactory featureFactory, ITaskQueue taskQueue, Action<bool> onDispose)
        {
            // The task queue parameter is not handed on; the new object receives the transaction
            // id factory, feature factory, client and dispose callback.
            return new CommunicationModbusTcpPowerCenter1000(transactionIdFactory, featureFactory, communicationClient, onDispose);
        }
    }
}
