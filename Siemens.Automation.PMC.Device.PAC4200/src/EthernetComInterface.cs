/*
 * Serves the PAC4200 Ethernet port as a Modbus TCP interface and also acts as a gateway to slave
 * devices behind an RS-485 module. The constructor works out the gateway TCP port once. A gateway
 * request reads the device properties and finds the RS-485 slot's baud rate and serial protocol.
 * It takes the longest request delay any configuration factory asks for at that baud rate, then
 * builds either a TCP-RTU or a Modbus TCP communication on the gateway port. The network getters
 * read fixed Ethernet property names.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200
{
    public class EthernetComInterface : ModbusTcpComInterface, IModbusTcpGatewayComInterface
    {
        private readonly IModbusTcpRtuCommunicationFactory _tcpRtuCommunicationFactory;
        private readonly IEnumerable<IModbusConfigurationFactory> _modbusConfigurationFactories;
        /// <summary>
        /// Stays at its default value when the provider is not a TCP data provider, because only
        /// that branch assigns it.
        /// </summary>
        private readonly TcpPort _gatewayPort;

        protected override DeviceInterfaceId DeviceInterfaceId => DeviceInterfaceId.Ethernet;

        public EthernetComInterface(
            IComInterfaceDataProvider provider,
            IModbusTcpCommunicationFactory tcpCommunicationFactory,
            IModbusTcpRtuCommunicationFactory tcpRtuCommunicationFactory,
            IEnumerable<IModbusConfigurationFactory> modbusConfigurationFactories,
            IDnsResolver dnsResolver) : base(provider, tcpCommunicationFactory, dnsResolver)
        {
            _tcpRtuCommunicationFactory = tcpRtuCommunicationFactory;
            _modbusConfigurationFactories = modbusConfigurationFactories;
            if (provider is ITcpComInterfaceDataProvider tcpProvider)
            {
                // An empty configured gateway port falls back to the standard Modbus TCP port.
                _gatewayPort = tcpProvider.GatewayPort.IfEmpty(TcpPort.Modbus);
            }
        }

        /// <summary>
        /// Passes null for the TCP-RTU factory, so with this constructor a SerialGateway protocol
        /// makes GetAsync return null.
        /// </summary>
        public EthernetComInterface(
            IComInterfaceDataProvider provider,
            IModbusTcpCommunicationFactory tcpCommunicationFactory,
            IEnumerable<IModbusConfigurationFactory> modbusConfigurationFactories,
            IDnsResolver dnsResolver) : this(provider, tcpCommunicationFactory, null, modbusConfigurationFactories, dnsResolver) { }

        async Task<ICommunication> IModbusTcpGatewayComInterface.GetAsync(IDeviceAddress slaveAddress)
        {
            var properties = await Device.GetPropertiesAsync().ConfigureAwait(false);

            // Pairs each slot's plugged-module property with that slot's RS-485 baud-rate property
            // to name the one to read.
            var slotPropertyName = await GetSlotPropertyNameAsync(ModuleType.RS485, "Slot1_PluggedModule", "Slot1_PacRS485_BaudRate", "Slot2_PluggedModule", "Slot2_PacRS485_BaudRate").ConfigureAwait(false);
            var baudRate = properties.Get<IProperty>(slotPropertyName).Value.ToEnum<ParameterSet.Baudrate>();
            var configuration = new CommunicationClientConfiguration();

            // Keeps the largest delay: if one factory asks for 50 ms and another for 120 ms, the
            // configuration ends up at 120 ms. Factories that return null leave the delay
            // unchanged.
            foreach (var modbusConfigurationFactory in _modbusConfigurationFactories)
            {
                // The baud rate is passed as the integer value of the enum.
                var gatewayConfiguration = await modbusConfigurationFactory.CreateGatewaySlavesConfigurationAsync(Device, (int)baudRate).ConfigureAwait(false);
                if (gatewayConfiguration != null)
                {
                    configuration.DelayBetweenRequests = TimeSpan.FromMilliseconds(
                        Math.Max(configuration.DelayBetweenRequests.TotalMilliseconds, gatewayConfiguration.DelayBetweenRequests.TotalMilliseconds));
                }
            }

            var protocolSlotPropertyName = await GetSlotPropertyNameAsync(ModuleType.RS485, "Slot1_PluggedModule", "Slot1_PacRS485_Protocol", "Slot2_PluggedModule", "Slot2_PacRS485_Protocol").ConfigureAwait(false);
            var protocol = properties.Get<IProperty>(protocolSlotPropertyName).Value.ToEnum<ParameterSet.SerialProtocol>();

            // SerialGateway uses the TCP-RTU factory. ModbusGateway uses the inherited Modbus TCP
            // communication on the same gateway port.
            switch (protocol)
            {
                case ParameterSet.SerialProtocol.SerialGateway:
                    return _tcpRtuCommunicationFactory?.Create(IpAddress, _gatewayPort, configuration);

                case ParameterSet.SerialProtocol.ModbusGateway:
                    return CreateCommunication(_gatewayPort, configuration);
            }

            // Any other serial protocol yields no gateway communication.
            return null;
        }

        protected override Task<TcpPort> GetGatewayPortAsync()
        {
            return Task.FromResult(_gatewayPort);
        }

        protected override Task<IPAddress> GetGatewayAsync()
        {
            // Reads the gateway, subnet mask and MAC address from the Ethernet property names,
            // unlike the PROFINET module, which picks slot-specific names.
            return GetIpAddressAsync("Gateway");
        }

        protected override Task<IPAddress> GetSubnetMaskAsync()
        {
            return GetIpAddressAsync("SubnetMask");
        }

        protected override Task<MacAddress> GetMacAddressAsync()
        {
            return GetMacAddressAsync("MACAddress");
        }
    }
}
