using System.Net;

namespace Siemens.Automation.PMC.Core
{
    public static class IPAddressExtensions
    {
        /// <summary>
        /// Null-safe equality: two nulls are equal, null and an address are not.
        /// </summary>
        public static bool IsEqualTo(this IPAddress address, IPAddress other) => Equals(address, other);

        /// <summary>
        /// Neither null nor <see cref="IPAddress.None"/> nor <see cref="IPAddress.Any"/>.
        /// </summary>
        public static bool IsValid(this IPAddress address)
            => address != null && !address.IsEqualTo(IPAddress.None) && !address.IsEqualTo(IPAddress.Any);

        /// <summary>
        /// The address masked with the netmask, e.g. 192.168.1.20 with 255.255.255.0 gives
        /// 192.168.1.0. A missing mask or one of another address family gives <see cref="IPAddress.None"/>.
        /// </summary>
        public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress mask)
        {
            var bytes = address.GetAddressBytes();
            var maskBytes = mask?.GetAddressBytes();
            if (maskBytes == null || maskBytes.Length != bytes.Length)
                return IPAddress.None;

            for (var i = 0; i < bytes.Length; i++)
                bytes[i] &= maskBytes[i];
            return new IPAddress(bytes);
        }
    }
}
