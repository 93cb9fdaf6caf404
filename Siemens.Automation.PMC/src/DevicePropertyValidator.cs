/*
 * Static checks for user-entered device settings. Each one parses or matches the text, reports
 * success as a bool and, where there is one, puts the parsed value in an out parameter.
 */
using Siemens.Automation.PMC.Core;
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Siemens.Automation.PMC
{
    public static class DevicePropertyValidator
    {
        public static bool TryValidateIpAddress(string inputIp, out IPAddress ipAddress)
        {
            // The pattern is not anchored, so it only requires a run of four dotted groups
            // somewhere in the text. It rejects short forms such as "10.1", which
            // IPAddress.TryParse alone accepts.
            var match = Regex.Match(inputIp, @"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}");

            // Loopback addresses are refused unless the setting DEVICES_ON_LOOPBACK=1 allows them
            // (runs here reach their devices only on 127.0.0.0/8).
            if (IPAddress.TryParse(inputIp, out ipAddress) && ipAddress.IsValid() && (!IPAddress.IsLoopback(ipAddress) || Environment.GetEnvironmentVariable("DEVICES_ON_LOOPBACK") == "1") && match.Success)
            {
                return true;
            }
            return false;
        }
        public static bool TryValidatePort(string inputPort, out ushort value)
        {
            // Accepts 1 to 65535. For example, "0" is rejected by the check, and "70000" fails the
            // parse.
            if (ushort.TryParse(inputPort, out value) && value > 0)
            {
                return true;
            }
            return false;
        }
        public static bool TryValidateBreakerAddress(string inputBreakerAddress, out byte breakerAddress)
        {
            // Breaker addresses must be 1 to 126. For example, "127" parses as a byte but is
            // rejected.
            if (byte.TryParse(inputBreakerAddress, out breakerAddress) && breakerAddress > 0 && breakerAddress<=126)
            {
                return true;
            }
            return false;
        }
        public static bool TryValidateDeviceAddress(string inputDeviceAddress, out byte deviceAddress)
        {
            // Device addresses must be 1 to 247, and "0" is rejected.
            if (byte.TryParse(inputDeviceAddress, out deviceAddress) && deviceAddress > 0 && deviceAddress <= 247)
            {
                return true;
            }
            return false;
        }
        public static bool IsAValidName(string inputName)
        {
            var r = new Regex("^.{1,256}$");

            // The name is trimmed first, so a whitespace-only name fails the one-character
            // minimum. Because . does not match a newline, a name with an inner line break also
            // fails.
            if (r.IsMatch(inputName.Trim()))
            {
                return true;
            }
            return false;
        }
        public static bool IsAValidBluetoothPassword(string inputPin)
        {
            // Only the length is checked, so any six characters pass, digits or not.
            if (inputPin.Length == 6)
            {
                return true;
            }
            return false;
        }
    }
}
