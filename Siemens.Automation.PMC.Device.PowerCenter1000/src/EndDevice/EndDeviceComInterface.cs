/*
 * Com interface for an end device that reaches the bus through a gateway or, failing that,
 * directly over Modbus TCP. The constructor takes the address, external identifier, TCP settings
 * and gateway from whichever provider interfaces are present. GetAsync and ToAddressStringAsync
 * both prefer a gateway and delegate to that gateway device's own com interface. They use the TCP
 * host only when no gateway is found. Device must be assigned before these calls whenever no
 * explicit gateway is set, since they read the device's links.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    public class EndDeviceComInterface : IComInterface
    {
        private readonly IDnsResolver _dnsResolver;
        private readonly IModbusTcpCommunicationFactory _communicationFactory;
        private readonly ITcpComInterfaceDataProvider _tcpProvider;
        private readonly IDevice _gateway;
        private IDeviceAddress _deviceAddress;
        private int _externalIdentifier;
        private IDevice _device;

        public EndDeviceComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory communicationFactory, IDnsResolver dnsResolver)
        {
            _communicationFactory = communicationFactory;
            _dnsResolver = dnsResolver;
            // Each provider interface is optional and checked separately, so a provider may supply
            // several of these values or none.
            if (provider is IDeviceAddressComInterfaceDataProvider deviceAddressProvider)
            {
                _deviceAddress = deviceAddressProvider.DeviceAddress;
                _externalIdentifier = deviceAddressProvider.ExternalIdentifier;
            }
            if (provider is ITcpComInterfaceDataProvider tcpProvider)
            {
                _tcpProvider = tcpProvider;
            }
            if (provider is IGatewayComInterfaceDataProvider gatewayProvider)
            {
                _gateway = gatewayProvider.Gateway;
            }
            // The address is passed through EnsureValue with Modbus address 126 as the fallback.
            _deviceAddress = _deviceAddress.EnsureValue(new ModbusAddress(126));
        }

        IDevice IComInterface.Device
        {
            set => _device = value;
        }

        IDeviceAddress IComInterface.DeviceAddress => _deviceAddress;

        DeviceInterfaceId IComInterface.DeviceInterfaceId => DeviceInterfaceId.Zigbee;

        PcInterfaceId IComInterface.PcInterfaceId
        {
            get => PcInterfaceId.OverPowerCenter1000;
            // Assignments are discarded, so the reported interface id stays fixed.
            set { }
        }

        ProtocolId IComInterface.ProtocolId => ProtocolId.Empty;

        int IComInterface.ExternalIdentifier
        {
            get => _externalIdentifier;
            set
            {
                // The device is marked as having a modified com interface only on a real change
                // and only once a device is attached.
                if (_externalIdentifier != value)
                {
                    if (_device != null)
                    {
                        _device.Flags.IsModifiedComInterface = true;
                    }
                    _externalIdentifier = value;
                }
            }
        }

        async Task<ICommunication> IComInterface.GetAsync()
        {
            // Order of preference: a gateway from the provider, then the gateway parent found
            // through the device's links, then a direct TCP connection. Returns null when none
            // applies.
            if (_gateway is { } gateway)
            {
                var comInterface = await gateway.GetComInterfaceAsync().ConfigureAwait(false);
                return await comInterface.GetAsync().ConfigureAwait(false);
            }

            var linkedDevices = await _device.GetLinksAsync().ConfigureAwait(false);
            if (await linkedDevices.GetGatewayParentAsync().ConfigureAwait(false) is { } gatewayDevice)
            {
                var gatewayComInterface = await gatewayDevice.GetComInterfaceAsync().ConfigureAwait(false);
                return await gatewayComInterface.GetAsync().ConfigureAwait(false);
            }

            if (_tcpProvider is { } tcpProvider)
            {
                // An empty port in the host address falls back to the standard Modbus TCP port.
                return _communicationFactory.Create(tcpProvider.HostAddress.GetIpAddress(_dnsResolver), tcpProvider.HostAddress.TcpPort.IfEmpty(TcpPort.Modbus));
            }

            return null;
        }

        async Task<string> IComInterface.ToAddressStringAsync(IDeviceAddress slaveDeviceAddress)
        {
            var linkedDevices = await _device.GetLinksAsync().ConfigureAwait(false);
            if (await linkedDevices.GetGatewayParentAsync().ConfigureAwait(false) is { } gatewayDevice)
            {
                var gatewayComInterface = await gatewayDevice.GetComInterfaceAsync().ConfigureAwait(false);
                // The gateway formats this interface's own address; the slaveDeviceAddress
                // argument is not read in any branch.
                return await gatewayComInterface.ToAddressStringAsync(_deviceAddress).ConfigureAwait(false);
            }
            if (_tcpProvider is { } tcpProvider)
            {
                // A null result from the host address becomes an empty string, as does the case
                // with neither a gateway nor TCP settings.
                return tcpProvider.HostAddress.ToAddressString(_deviceAddress) ?? "";
            }

            return "";
        }
    }
}
