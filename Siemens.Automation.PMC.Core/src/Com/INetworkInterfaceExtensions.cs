/*
 * An interface is valid only when non-null with a valid IP address.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    public static class INetworkInterfaceExtensions
    {
        public static bool IsValid(this INetworkInterface nif)
        {
            return nif != null && nif.IpAddress.IsValid();
        }
    }
}
