/*
 * Adapts a device to the IP-less parameter interface. The service calls it for the MACs it owns,
 * for identification strings read from the device's properties, and to run device actions for
 * blinking and for changing the connection. Each interface tuple pairs a MAC with optional
 * delegates for its protocol type and primary port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public class IpLessServiceParameter : IIpLessServiceParameter
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(IpLessServiceParameter));
        private readonly IDevice _device;
        private readonly IReadOnlyCollection<(MacAddress macAddress, Func<Task<ProtocolType>> protocolType, Func<Task<TcpPort>> primaryPort)> _interfaceData;

        public IpLessServiceParameter(
            IDevice device,
            IReadOnlyCollection<(MacAddress macAddress, Func<Task<ProtocolType>> protocolType, Func<Task<TcpPort>> primaryPort)> interfaceData)
        {
            _device = device;
            _interfaceData = interfaceData;
        }

        IEnumerable<MacAddress> IIpLessServiceParameter.MacAddresses
        {
            get { return _interfaceData.Select(x => x.macAddress); }
        }

        /// <summary>
        /// Sends the new addressing to the device as a JSON object with interface, ip_address,
        /// netmask and gateway strings, then maps the outcome. It returns null on success,
        /// DhcpAssignment for a ChangeConnectionException flagged as DHCP, and Other for any other
        /// exception.
        /// </summary>
        async Task<NackReason?> IIpLessServiceParameter.ChangeConnectionAsync(MacAddress macAddress, IPAddress ipAddress, IPAddress netmask, IPAddress gateway)
        {
            try
            {
                var parameter = new JObject(
                    new JProperty("interface", macAddress.ToString()),
                    new JProperty("ip_address", ipAddress.ToString()),
                    new JProperty("netmask", netmask.ToString()),
                    new JProperty("gateway", gateway.ToString()));
                await _device.Runtime.ExecuteDeviceActionAsync("ChangeConnection", init => init.SetParametersAsync(parameter).Wait()).ConfigureAwait(false);
            }
            catch (ChangeConnectionException e)
            {
                _logger.Error($"Exception changing the connection via IPLess: {e}");
                return e.IsDhcp ? NackReason.DhcpAssignment : NackReason.Other;
            }
            catch (Exception e)
            {
                _logger.Error($"Exception changing the connection via IPLess: {e}");
                return NackReason.Other;
            }

            return null;
        }

        /// <summary>
        /// Each of these getters fetches the device properties afresh and converts the value found
        /// under its compare id.
        /// </summary>
        async Task<string> IIpLessServiceParameter.GetOrderNumberAsync()
        {
            return (await GetByCompareIdAsync("OrderNumber").ConfigureAwait(false)).ToDisplayString();
        }

        async Task<string> IIpLessServiceParameter.GetPlantIdentifierAsync()
        {
            return (await GetByCompareIdAsync("PlantIdentifier").ConfigureAwait(false)).ToDisplayString();
        }

        async Task<string> IIpLessServiceParameter.GetSerialNumberAsync()
        {
            return (await GetByCompareIdAsync("SerialNumber").ConfigureAwait(false)).ToDisplayString();
        }

        async Task<VersionDesignator> IIpLessServiceParameter.GetApplicationFirmwareAsync()
        {
            return (await GetByCompareIdAsync("ApplicationFirmware").ConfigureAwait(false)).ToVersionDesignator();
        }

        /// <summary>
        /// An unknown MAC makes FirstOrDefault return a default tuple whose delegates are null, so
        /// the result is TcpPort.Empty; a null delegate in a registered tuple gives the same
        /// result.
        /// </summary>
        async Task<TcpPort> IIpLessServiceParameter.GetPrimaryApplicationProtocolPortAsync(MacAddress macAddress)
        {
            var result = _interfaceData.FirstOrDefault(x => x.macAddress == macAddress);
            return result.primaryPort == null ? TcpPort.Empty : await result.primaryPort().ConfigureAwait(false);
        }

        /// <summary>
        /// Same lookup as the port; a missing entry or delegate defaults to ProtocolType.Http.
        /// </summary>
        async Task<ProtocolType> IIpLessServiceParameter.GetPrimaryApplicationProtocolTypeAsync(MacAddress macAddress)
        {
            var result = _interfaceData.FirstOrDefault(x => x.macAddress == macAddress);
            return result.protocolType == null ? ProtocolType.Http : await result.protocolType().ConfigureAwait(false);
        }

        async Task IIpLessServiceParameter.IdentifyAsync()
        {
            await _device.Runtime.ExecuteDeviceActionAsync("SetBlinkingMode").ConfigureAwait(false);
        }

        /// <summary>
        /// Loads all device properties and returns the value of the one matching compareId.
        /// </summary>
        private async Task<IParameterSetItemValue> GetByCompareIdAsync(string compareId)
        {
            var properties = await _device.GetPropertiesAsync().ConfigureAwait(false);
            return properties.GetByCompareId<IProperty>(compareId).Value;
        }
    }
}
