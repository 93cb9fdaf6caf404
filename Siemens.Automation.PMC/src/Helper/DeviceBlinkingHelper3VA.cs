using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.COMx00;

namespace Siemens.Automation.PMC.Helper
{
    /// <summary>
    /// This is a helper class to identify the breaker connected to 3VA device using blink action
    /// </summary>
    public class DeviceBlinkingHelper3VA
    {
        /// <summary>
        /// Method to execute a device action for 3VA device
        /// </summary>
        /// <param name="device"></param>
        /// <param name="breakerComModuleOrderNumber"></param>
        /// <param name="breakerComModuleSerialNumber"></param>
        public async Task ExecuteDeviceActionFor3VAAsync(IDevice device, string breakerComModuleOrderNumber, string breakerComModuleSerialNumber)
        {
            // The BlinkBreaker action targets the breaker identified by the order and serial
            // number of its communication module.
            await device.Runtime.ExecuteDeviceActionAsync<IBlinkBreakerDeviceActionInit>("BlinkBreaker", (IBlinkBreakerDeviceActionInit init) =>
            {
                init.OrderNumberComModule = breakerComModuleOrderNumber;
                init.SerialNumberComModule = breakerComModuleSerialNumber;
            }, null, CancellationToken.None);
        }
    }
}
