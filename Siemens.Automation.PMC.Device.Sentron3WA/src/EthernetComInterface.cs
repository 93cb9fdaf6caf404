using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    /// <summary>
    /// Modbus TCP interface that also serves as a gateway, with a fixed gateway address and subnet
    /// mask and no MAC address.
    /// </summary>
    public class EthernetComInterface : ModbusTcpComInterface, IModbusTcpGatewayComInterface
    {
        private readonly IModbusTcpRtuCommunicationFactory _tcpRtuCommunicationFactory;
        private readonly TcpPort _gatewayPort;

        /// <summary>
        /// Gets the device interface identifier.
        /// </summary>
        /// <value>
        /// The device interface identifier.
        /// </value>
        protected override DeviceInterfaceId DeviceInterfaceId => DeviceInterfaceId.Ethernet;

        /// <summary>
        /// Initializes a new instance of the <see cref="EthernetComInterface"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="tcpCommunicationFactory">The TCP communication factory.</param>
        /// <param name="tcpRtuCommunicationFactory">The TCP RTU communication factory.</param>
        /// <param name="dnsResolver">The DNS resolver.</param>
        public EthernetComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory tcpCommunicationFactory, IModbusTcpRtuCommunicationFactory tcpRtuCommunicationFactory, IDnsResolver dnsResolver) : base(provider, tcpCommunicationFactory, dnsResolver)
        {
            _tcpRtuCommunicationFactory = tcpRtuCommunicationFactory;
            // If the provider does not carry TCP data, the gateway port keeps its default value.
            if (provider is ITcpComInterfaceDataProvider data)
            {
                // Falls back to the standard Modbus port when the configured gateway port is
                // empty.
                _gatewayPort = data.GatewayPort.IfEmpty(TcpPort.Modbus);
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="EthernetComInterface"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="tcpCommunicationFactory">The TCP communication factory.</param>
        /// <param name="dnsResolver">The DNS resolver.</param>
        public EthernetComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory tcpCommunicationFactory, IDnsResolver dnsResolver) : this(provider, tcpCommunicationFactory, (IModbusTcpRtuCommunicationFactory)null, dnsResolver)
        {
        }

        async Task<ICommunication> IModbusTcpGatewayComInterface.GetAsync(IDeviceAddress slaveAddress)
        {
            // Device properties are loaded before the communication is created; the slave address
            // is not used.
            await ((IParameterSetContainer)Device).GetPropertiesAsync().ConfigureAwait(false);
            
            var communication = CreateCommunication(_gatewayPort);
            return communication;
        }

        protected override Task<TcpPort> GetGatewayPortAsync()
        {
            return Task.FromResult(_gatewayPort);
        }

        protected override Task<IPAddress> GetGatewayAsync()
        {
            // The gateway address is fixed rather than read from the device.
            return Task.FromResult(IPAddress.Parse("192.168.180.1"));
        }

        protected override Task<IPAddress> GetSubnetMaskAsync()
        {
            return Task.FromResult(IPAddress.Parse("255.255.255.0"));
        }

        protected override Task<MacAddress> GetMacAddressAsync()
        {
            return Task.FromResult(MacAddress.Empty);
        }
    }
}
