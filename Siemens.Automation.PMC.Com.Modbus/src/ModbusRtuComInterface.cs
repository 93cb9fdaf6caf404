/*
 * Describes a Modbus RTU device on an RS-485 line that is reached only through a Modbus TCP
 * gateway. The constructor takes the slave address, the external identifier and an optional
 * explicit gateway from the data provider. The owning device is set later through
 * IComInterface.Device and is needed whenever no explicit gateway was given. Communication and
 * address strings are both delegated to the gateway's own com interface.
 */
using System;
using System.Threading.Tasks;

using System.Net.Sockets;

using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class ModbusRtuComInterface : IComInterface
    {
        private readonly IDeviceAddress _deviceAddress;
        private readonly IDevice _gateway;

        private int _externalIdentifier;

        private IDevice _device;

        public ModbusRtuComInterface(IComInterfaceDataProvider provider)
        {
            if (provider is IDeviceAddressComInterfaceDataProvider pd)
            {
                _deviceAddress = pd.DeviceAddress;
                _externalIdentifier = pd.ExternalIdentifier;
            }

            if (provider is IGatewayComInterfaceDataProvider pg)
            {
                _gateway = pg.Gateway;
            }

            // The address is passed through EnsureValue with ModbusAddress.Default, so a provider
            // without a device address still leads to a defined address.
            _deviceAddress = _deviceAddress.EnsureValue(ModbusAddress.Default);
        }

        IDevice IComInterface.Device { set { _device = value; } }

        IDeviceAddress IComInterface.DeviceAddress => _deviceAddress;

        DeviceInterfaceId IComInterface.DeviceInterfaceId => DeviceInterfaceId.Rs485;

        /// <summary>
        /// Always reports OverGateway; assigned values are discarded.
        /// </summary>
        PcInterfaceId IComInterface.PcInterfaceId { get => PcInterfaceId.OverGateway; set { } }

        ProtocolId IComInterface.ProtocolId => ModbusTcpRtu.ProtocolId;

        int IComInterface.ExternalIdentifier
        {
            get => _externalIdentifier;
            // The device is flagged as having a modified com interface only when the value
            // actually changes, so setting the same value twice leaves the flag alone.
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
            // An explicit gateway takes precedence. Otherwise the gateway is found through the
            // device's links, which requires Device to have been set before this call.
            IDevice device = _gateway;
            if (device == null)
            {
                var links = await _device.GetLinksAsync().ConfigureAwait(false);
                device = await links.GetGatewayParentAsync().ConfigureAwait(false);
            }
            if (device != null)
            {
                var comInterface = await device.GetComInterfaceAsync().ConfigureAwait(false);
                // A Modbus TCP gateway is asked for a communication scoped to this slave's
                // address; any other gateway type hands out its own communication.
                if (comInterface is IModbusTcpGatewayComInterface g)
                {
                    return await g.GetAsync(_deviceAddress).ConfigureAwait(false);
                }
                return await comInterface.GetAsync().ConfigureAwait(false);
            }
            // Returns null when no gateway parent can be found.
            return null;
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
                    // The argument is not used here; the gateway formats this interface's own
                    // slave address instead.
                    return await comInterface.ToAddressStringAsync(_deviceAddress).ConfigureAwait(false);
                }
            }

            return _deviceAddress.ToString();
        }
    }
}
