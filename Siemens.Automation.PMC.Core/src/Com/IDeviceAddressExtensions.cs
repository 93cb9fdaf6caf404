/*
 * Falls back to the given address when this one is null or has no value.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    public static class IDeviceAddressExtensions
    {
        public static IDeviceAddress EnsureValue(this IDeviceAddress address, IDeviceAddress fallback)
        {
            return address != null && address.HasValue ? address : fallback;
        }
    }
}
