/*
 * Treats a device as a breaker only if it is a Sentron3VADevice or Sentron3WLDevice; a null device
 * yields false.
 */
namespace SentronA
{
    using Siemens.Automation.PMC.Core.Project;
    using Siemens.Automation.PMC.Device.Sentron3VA;
    using Siemens.Automation.PMC.Device.Sentron3WL;

    public static class IDeviceExtensions
    {
        public static bool IsBreakerDevice(this IDevice device)
        {
            return device is Sentron3VADevice || device is Sentron3WLDevice;
        }
    }
}
