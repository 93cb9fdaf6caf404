namespace SentronA
{
    using System.Threading;
    using System.Threading.Tasks;
    using Siemens.Automation.PMC.Core.Com;
    using Siemens.Automation.PMC.Core.Project;
    using Siemens.Automation.PMC.Device.Sentron3VA;
    using Siemens.Automation.PMC.Device.Sentron3WL;

    public static class IDeviceExtensions
    {
        /// <summary>
        /// Only the 3VA and 3WL device classes count as breakers; any other device, or null,
        /// returns false.
        /// </summary>
        public static bool IsBreakerDevice(this IDevice device)
        {
            return device is Sentron3VADevice || device is Sentron3WLDevice;
        }

        /// <summary>
        /// Reads the list of breakers connected to a COM100/COM800 again ("ReadBreaker"); a
        /// communication failure or cancellation is passed on to the caller.
        /// </summary>
        public static Task RefreshCOMx00ConnectedDevices(this IDevice device, CancellationToken token)
        {
            return device.Runtime.ExecuteDeviceActionAsync("ReadBreaker", token: token);
        }
    }
}
