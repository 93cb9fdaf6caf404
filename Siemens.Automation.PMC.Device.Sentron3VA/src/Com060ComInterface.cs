/*
 * Supplies the communication channel and address text for a breaker reached through a COM060
 * interface. The constructor takes the device address, external identifier, TCP host and gateway
 * from whichever provider interfaces the data provider implements. When no address is supplied, it
 * falls back to BreakerAddress.Invalid. GetAsync first looks for a gateway, either the one given
 * or the gateway parent found through the device's links, and hands the request to that gateway's
 * own interface. Without a gateway it opens a Modbus TCP connection to the configured host, or
 * returns null if there is none. ToAddressStringAsync follows the same gateway-then-TCP order. The
 * Device property must be set before either call reads the device's links.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public class Com060ComInterface : IComInterface
	{
		[AllowNull, MaybeNull]
		private readonly IDnsResolver _dnsResolver;
		[AllowNull, MaybeNull]
		private readonly IModbusTcpCommunicationFactory _communicationFactory;
		[AllowNull, MaybeNull]
		private readonly IDeviceAddress _deviceAddress;
		[AllowNull, MaybeNull]
		private readonly ITcpComInterfaceDataProvider _tcpProvider;
		[AllowNull, MaybeNull]
		private readonly IDevice _gateway;
		[AllowNull, MaybeNull]
		private IDevice _device;
		private int _externalIdentifier;
		/// <summary>
		/// Write-only. The device set here is the one whose flags are marked on change and whose
		/// links are searched for a gateway parent.
		/// </summary>
		IDevice IComInterface.Device { set => _device = value; }
		IDeviceAddress IComInterface.DeviceAddress => _deviceAddress;
		DeviceInterfaceId IComInterface.DeviceInterfaceId => DeviceInterfaceId.Com060;
		/// <summary>
		/// The setter discards the assigned value, so this always reports OverBds.
		/// </summary>
		PcInterfaceId IComInterface.PcInterfaceId { get => PcInterfaceId.OverBds; set { } }
		ProtocolId IComInterface.ProtocolId => Core.Com.ProtocolId.Empty;

		int IComInterface.ExternalIdentifier
		{
			get => _externalIdentifier;
			set
			{
				// Only a real change marks the device's com interface as modified. Before a device
				// is set, the value is stored without flagging anything.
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

		public Com060ComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory communicationFactory, IDnsResolver dnsResolver)
		{
			_communicationFactory = communicationFactory;
			_dnsResolver = dnsResolver;
			// The three type checks are independent, so one provider can supply the address, the
			// TCP host and the gateway together.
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
			// The fallback ModbusAddress is built from BreakerAddress.Invalid. This line runs even
			// when no address provider matched and _deviceAddress is still null.
			_deviceAddress = _deviceAddress.EnsureValue(new ModbusAddress(BreakerAddress.Invalid));
		}

		async Task<ICommunication> IComInterface.GetAsync()
		{
			// A gateway given at construction is used first. Otherwise the gateway parent is
			// looked up through _device's links.
			var gateway = _gateway ?? await (await _device.GetLinksAsync().ConfigureAwait(continueOnCapturedContext: false)).GetGatewayParentAsync().ConfigureAwait(continueOnCapturedContext: false);
			if (gateway != null)
			{
				// The breaker shares its gateway's communication rather than opening its own.
				return await (await gateway.GetComInterfaceAsync().ConfigureAwait(continueOnCapturedContext: false)).GetAsync().ConfigureAwait(continueOnCapturedContext: false);
			}
			if (_tcpProvider != null)
			{
				// An empty configured port falls back to the standard Modbus TCP port.
				return _communicationFactory.Create(_tcpProvider.HostAddress.GetIpAddress(_dnsResolver), _tcpProvider.HostAddress.TcpPort.IfEmpty(Core.Com.TcpPort.Modbus), null);
			}
			// Returned when there is neither a gateway nor a TCP host.
			return null;
		}

		async Task<string?> IComInterface.ToAddressStringAsync(IDeviceAddress slaveDeviceAddress)
		{
			// Here the gateway is always looked up through the device's links.
			var gateway = await (await _device.GetLinksAsync().ConfigureAwait(continueOnCapturedContext: false)).GetGatewayParentAsync().ConfigureAwait(continueOnCapturedContext: false);
			if (gateway != null)
			{
				// The gateway's interface formats this breaker's own _deviceAddress.
				return await (await gateway.GetComInterfaceAsync().ConfigureAwait(continueOnCapturedContext: false)).ToAddressStringAsync(_deviceAddress).ConfigureAwait(continueOnCapturedContext: false);
			}
			if (_tcpProvider != null)
			{
				// A null result from ToAddressString becomes an empty string, the same as when
				// nothing is configured.
				return _tcpProvider.HostAddress.ToAddressString(_deviceAddress) ?? "";
			}
			return "";
		}
	}
}
