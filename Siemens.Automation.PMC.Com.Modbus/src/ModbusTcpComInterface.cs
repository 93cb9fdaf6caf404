/*
 * Abstract base for Modbus TCP com interfaces. The constructor records the host address, with the
 * Modbus TCP port filled in when none is given, and the slave address. Subclasses supply the
 * interface id, gateway, subnet mask and MAC address, and may supply a gateway port. If Device is
 * set and the device sits under a gateway parent, communication and address strings go through
 * that gateway. Otherwise this class opens its own connection through the shared communication
 * factory. The property helpers read values from Device, so it has to be set before they are used.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public abstract class ModbusTcpComInterface : ITcpComInterface, IComInterface
    {
        private readonly IModbusTcpCommunicationFactory _communicationFactory;
        private readonly IDnsResolver _dnsResolver;
        private readonly IDeviceAddress _deviceAddress;
        private readonly HostAddress _hostAddress;

        private int _externalIdentifier;

        private IDevice _device;

        protected IDevice Device => _device;

        /// <summary>
        /// The address is resolved through the DNS resolver on every read, not cached.
        /// </summary>
        protected IPAddress IpAddress => _hostAddress.GetIpAddress(_dnsResolver);

        protected abstract DeviceInterfaceId DeviceInterfaceId { get; }

        public ModbusTcpComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory communicationFactory, IDnsResolver dnsResolver)
        {
            _communicationFactory = communicationFactory;
            _dnsResolver = dnsResolver;
            // The default host is IPAddress.None on the Modbus TCP port; it is replaced when the
            // provider supplies a host address.
            _hostAddress = new HostAddress(IPAddress.None, TcpPort.Modbus);

            if (provider is IDeviceAddressComInterfaceDataProvider pd)
            {
                _deviceAddress = pd.DeviceAddress;
                _externalIdentifier = pd.ExternalIdentifier;
            }

            if (provider is ITcpComInterfaceDataProvider pt)
            {
                // Keeps the provider's port if one is set; only an empty port is replaced with the
                // Modbus default.
                _hostAddress = pt.HostAddress.SetPortIfEmpty(TcpPort.Modbus);
            }

            _deviceAddress = _deviceAddress.EnsureValue(ModbusAddress.Default);
        }

        IDevice IComInterface.Device { set { _device = value; } }

        IDeviceAddress IComInterface.DeviceAddress => _deviceAddress;

        DeviceInterfaceId IComInterface.DeviceInterfaceId => DeviceInterfaceId;

        PcInterfaceId IComInterface.PcInterfaceId { get => PcInterfaceId.Ethernet; set { } }

        ProtocolId IComInterface.ProtocolId => ModbusTcp.ProtocolId;

        int IComInterface.ExternalIdentifier
        {
            get => _externalIdentifier;
            set
            {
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
            if (_device != null)
            {
                var links = await _device.GetLinksAsync().ConfigureAwait(false);
                var device = await links.GetGatewayParentAsync().ConfigureAwait(false);
                if (device != null)
                {
                    var comInterface = await device.GetComInterfaceAsync().ConfigureAwait(false);
                    return await comInterface.GetAsync().ConfigureAwait(false);
                }
            }
            // Direct connection to this host and port. The factory may return null, so callers
            // must handle a missing communication.
            return CreateCommunication(_hostAddress.TcpPort);
        }

        async Task<string> IComInterface.ToAddressStringAsync(IDeviceAddress slaveDeviceAddress)
        {
            if (_device != null)
            {
                var links = await _device.GetLinksAsync().ConfigureAwait(false);
                var device = await links.GetGatewayParentAsync().ConfigureAwait(false);
                if (device != null)
                {
                    var comInterface = await device.GetComInterfaceAsync().ConfigureAwait(false);
                    return await comInterface.ToAddressStringAsync(_deviceAddress).ConfigureAwait(false);
                }
            }
            // A slave address combined with a gateway port from the subclass gives an address
            // string on that port. Otherwise the host's own port is used, since the default
            // gateway port is TcpPort.Empty.
            if (slaveDeviceAddress != null)
            {
                var port = await GetGatewayPortAsync().ConfigureAwait(false);
                if (port != TcpPort.Empty)
                {
                    return new HostAddress(_hostAddress, port).ToAddressString(slaveDeviceAddress);
                }
            }
            return _hostAddress.ToAddressString(slaveDeviceAddress);
        }

        HostAddress ITcpComInterface.HostAddress => _hostAddress;

        async Task<TcpPort> ITcpComInterface.GetGatewayPortAsync()
        {
            return await GetGatewayPortAsync().ConfigureAwait(false);
        }

        async Task<IPAddress> ITcpComInterface.GetGatewayAsync()
        {
            return await GetGatewayAsync().ConfigureAwait(false);
        }

        async Task<IPAddress> ITcpComInterface.GetSubnetMaskAsync()
        {
            return await GetSubnetMaskAsync().ConfigureAwait(false);
        }

        async Task<MacAddress> ITcpComInterface.GetMacAddressAsync()
        {
            return await GetMacAddressAsync().ConfigureAwait(false);
        }

        protected ICommunication CreateCommunication(TcpPort port, ICommunicationClientConfiguration configuration = null)
        {
            return _communicationFactory.Create(IpAddress, port, configuration);
        }

        protected async Task<IPAddress> GetIpAddressAsync(string propertyName)
        {
            var properties = await _device.GetPropertiesAsync().ConfigureAwait(false);
            var prop = properties.Get<IProperty>(propertyName);
            // Falls back to IPAddress.None when the property is absent.
            return prop?.Value.ToIpAddress() ?? IPAddress.None;
        }

        protected async Task<MacAddress> GetMacAddressAsync(string propertyName)
        {
            var properties = await _device.GetPropertiesAsync().ConfigureAwait(false);
            var prop = properties.Get<IProperty>(propertyName);
            // Falls back to MacAddress.Empty when the property is absent.
            return prop?.Value.ToMacAddress() ?? MacAddress.Empty;
        }

        /// <summary>
        /// Returns the name of the slot whose property holds the requested module type. Slot 1 is
        /// checked first, so if both slots hold that type, slot1Name is returned. If neither slot
        /// holds it, IncorrectConfigurationException is thrown.
        /// </summary>
        protected async Task<string> GetSlotPropertyNameAsync(ModuleType moduleType, string slot1, string slot1Name, string slot2, string slot2Name)
        {
            var properties = await Device.GetPropertiesAsync().ConfigureAwait(false);

            string slotName = slot2Name;

            if (properties.Get<IProperty>(slot1).Value.ToEnum<ModuleType>() == moduleType)
            {
                slotName = slot1Name;
            }
            else if (properties.Get<IProperty>(slot2).Value.ToEnum<ModuleType>() == moduleType)
            {
                slotName = slot2Name;
            }
            else
            {
                throw new IncorrectConfigurationException($"No plugged module of type {moduleType}!");
            }

            return slotName;
        }

        protected abstract Task<IPAddress> GetGatewayAsync();

        /// <summary>
        /// Default for interfaces without a gateway port; ToAddressStringAsync then falls back to
        /// the host's own port.
        /// </summary>
        protected virtual Task<TcpPort> GetGatewayPortAsync()
        {
            return Task.FromResult(TcpPort.Empty);
        }

        protected abstract Task<IPAddress> GetSubnetMaskAsync();

        protected abstract Task<MacAddress> GetMacAddressAsync();
    }
}
