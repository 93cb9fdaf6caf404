/*
 * Looks for the breaker currently linked to a TD400 slave-type device: it reads the device's
 * serial and asks the TD400MonitorFactory from the app container for the connected breaker. The
 * result is that breaker with true, or null with false when the device is not of that type or no
 * breaker is found.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using SentronA.Activities;

namespace SentronA._Extensions
{
    internal static class ConnectionStateExtensions
    {
        public static async Task<(IDevice, bool)> GetBluetoothConnectionState(this IDevice device, System.Threading.CancellationTokenSource cts)
        {
            if (device.IsTD400SlaveType())
            {
                var serial = await device.GetSerialAsync().ConfigureAwait(false);
                var connectedDevice = MainActivity.Container.Resolve<TD400MonitorFactory>().GetConnectedBreaker(serial);
                if (connectedDevice != null)
                {
                    return (connectedDevice, true);
                }
            }
            return (null, false);
        }
    }
}
