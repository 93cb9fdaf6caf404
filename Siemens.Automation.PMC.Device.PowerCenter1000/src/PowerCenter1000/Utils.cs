/*
 * Provides static helpers for slot pairing. They enumerate the per-slot status data points for
 * slots 1 to 24, parse a slot number from a data point name, and refine a Connected state from the
 * device status. They also read identity data from the end device at a slot through a temporary
 * device, and read a slot's MAC as hex text and turn it into bytes.
 */
using System.Collections.Generic;
using System.Globalization;
using NodaTime;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PowerCenter1000.ParameterSet;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    internal static class Utils
    {
        /// <summary>
        /// Lazy iterator; the fixed range 1 to 24 matches the 24-byte pairing command.
        /// </summary>
        internal static IEnumerable<IDataPointAddress> GetPairingStatusAddresses(IParameterSetItemInstances channels)
        {
            for (var i = 1; i <= 24; i++)
            {
                yield return channels.Get<IDataPointAddress>(IndexedNames.GetNameOf_IDENT_PAIRING_STATUS_UNIT_ID(i));
            }
        }

        internal static IEnumerable<IDataPointAddress> GetConnectionStatusAddresses(IParameterSetItemInstances channels)
        {
            for (var i = 1; i <= 24; i++)
            {
                yield return channels.Get<IDataPointAddress>(IndexedNames.GetNameOf_IDENT_DEVICE_STATUS_UNIT_ID(i));
            }
        }

        /// <summary>
        /// Gets the address from status name.
        /// Name of the status names ends with the Modbus address number, e.g IDENT_PAIRING_STATUS_UNIT_ID_01
        /// </summary>
        /// <returns>The address from status name.</returns>
        /// <param name="name">Name.</param>
        internal static int GetAddressFromStatusName(string name)
        {
            // Uses the first run of digits in the name, so "..._UNIT_ID_01" gives 1. A name
            // without digits makes int.Parse throw.
            return int.Parse(System.Text.RegularExpressions.Regex.Match(name, @"\d+").Value);
        }

        /// <summary>
        /// Only a Connected state is refined. Device status 1, 2 or 3 maps to Disconnected,
        /// Connecting or Connected; any other status keeps the stored state.
        /// </summary>
        internal static EndDeviceSlotState GetStatusFromConnectionState(DiscoveredEndDevice discoveredEndDevice, IDataPointValues values)
        {
            if (discoveredEndDevice.State != EndDeviceSlotState.Connected)
            {
                return discoveredEndDevice.State;
            }

            switch (values.GetUIntValue(IndexedNames.GetNameOf_IDENT_DEVICE_STATUS_UNIT_ID(discoveredEndDevice.ModbusAddress)))
            {
                case 1:
                    return EndDeviceSlotState.Disconnected;
                case 2:
                    return EndDeviceSlotState.Connecting;
                case 3:
                    return EndDeviceSlotState.Connected;
                default:
                    return discoveredEndDevice.State;
            }
        }

        internal static async Task ReadIMDataOfEndDeviceAsync(DiscoveredEndDevice discoveredEndDevice, ITemporaryDevice tempDevice)
        {
            var endDevice = await tempDevice.GetDeviceAsync().ConfigureAwait(false);
            // Points the temporary device at the slot's address before its communication is
            // fetched, so the reads below reach that end device.
            await tempDevice.ChangeComInterfaceAsync(new ModbusAddress(discoveredEndDevice.ModbusAddress)).ConfigureAwait(false);

            var channels = await endDevice.GetPropertiesAsync().ConfigureAwait(false);
            // IM data
            var orderNumberProperty = channels.Get<IPollable>("OrderNumber");
            var serialNumberProperty = channels.Get<IPollable>("SerialNumber");
            var plantIdentifierProperty = channels.Get<IPollable>("IDENT_IM1_FUNCTION");

            var communication = await (await endDevice.GetComInterfaceAsync().ConfigureAwait(false)).GetAsync().ConfigureAwait(false);
            // All three identity values are read in one request, passed a default cancellation
            // token.
            var dataValues = await (await communication.GetFeatureAsync<ICommunicationFeatureDataPoints>(endDevice).ConfigureAwait(false))
                             .ReadDataPointsAsync(communication, new [] {
                                                         orderNumberProperty,
                                                         serialNumberProperty,
                                                         plantIdentifierProperty
                                                     }, default).ConfigureAwait(false);

            discoveredEndDevice.OrderNumber = dataValues.GetValue(orderNumberProperty, CultureInfo.CurrentUICulture, DateTimeZone.Utc).Value;
            discoveredEndDevice.SerialNumber = dataValues.GetValue(serialNumberProperty, CultureInfo.CurrentUICulture, DateTimeZone.Utc).Value;
            // The device type is derived from the order number just read.
            discoveredEndDevice.DeviceType = discoveredEndDevice.OrderNumber.GetTypeIdForMLFB();
            discoveredEndDevice.PlantIdentifier = dataValues.GetValue(plantIdentifierProperty, CultureInfo.CurrentUICulture, DateTimeZone.Utc).Value;
        }

        internal static async Task SetZigbeeInfoAsync(DiscoveredEndDevice discoveredEndDevice, DeviceActionContext context)
        {
            var propertyNameMACAddress = IndexedNames.GetNameOf_PARAM_MAC_ADDRESS_UNIT_ID(discoveredEndDevice.ModbusAddress);
            var values = await context.ReadDataPointsAsync(propertyNameMACAddress);

            // The value is comma-separated hex text; for example, "0x1A,0x2B" becomes {0x1A,
            // 0x2B}.
            discoveredEndDevice.ZigbeeMAC = values.GetValue(propertyNameMACAddress).Value.Split(new[] {','}).Select(ParseHexByte).ToArray();
        }

        internal static byte ParseHexByte(string str)
        {
            // Upper-casing lets one prefix check cover both 0x and 0X; for example, "0x1a" becomes
            // "1A", which parses to 26.
            var hexVal = str.ToUpper();
            if (hexVal.StartsWith("0X")) // 0x or 0X
            {
                hexVal = hexVal.Substring(2, hexVal.Length - 2);
            }
            return byte.Parse(hexVal, System.Globalization.NumberStyles.HexNumber);
        }
    }
}
