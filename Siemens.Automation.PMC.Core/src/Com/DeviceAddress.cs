/*
 * Stores a device address as its raw string and converts it on demand.
 */
using System;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DeviceAddress : IDeviceAddress
    {
        private readonly string _address;

        public DeviceAddress(string address)
        {
            _address = address;
        }

        public static DeviceAddress Parse(string s)
        {
            return new DeviceAddress(s);
        }

        /// <summary>
        /// HasValue treats both null and empty as missing, while GetAs treats only null that way.
        /// </summary>
        bool IDeviceAddress.HasValue => _address.IsNotNullOrEmpty();

        T IDeviceAddress.GetAs<T>(T defaultValue)
        {
            if (_address is null)
                return defaultValue;

            try
            {
                // Converts with the invariant culture. Any failure returns the default: "12" as
                // int gives 12, while "" or "abc" gives defaultValue.
                return (T)Convert.ChangeType(_address, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        string IDeviceAddress.ToAddressString()
        {
            return _address;
        }

        public override string ToString()
        {
            return _address;
        }
    }
}
