namespace Siemens.Automation.PMC.App.Common
{
    using Siemens.Automation.PMC.Core.Com;
    using Siemens.Automation.PMC.Core.Project;
    using Siemens.Automation.PMC.Device.TD400;
    using System.Threading.Tasks;

    /// <summary>
    /// Sends rename and PIN change actions to a TD400 through the device runtime.
    /// </summary>
    public class TD400DeviceInfoUpdater
    {
        /// <summary>
        /// Updates the name.
        /// </summary>
        /// <param name="Device">The device.</param>
        /// <param name="name">The name.</param>
        public async Task UpdateName(IDevice Device, string name)
        {
            // The action is looked up by the name of ChangeName, and the init callback supplies
            // the new name before it runs.
            await Device.Runtime.ExecuteDeviceActionAsync<IChangeNameInit, ChangeName>(
                nameof(ChangeName),
                init => init.SetName(name)).ConfigureAwait(false);
        }

        /// <summary>
        /// Updates a pin.
        /// </summary>
        /// <param name="Device">The device.</param>
        /// <param name="pin">The new pin.</param>
        public async Task UpdatePin(IDevice Device, uint pin)
        {
            // The PIN is passed on as an unsigned value; no range check happens here.
            await Device.Runtime.ExecuteDeviceActionAsync<IChangePinInit, ChangePin>(
                nameof(ChangePin),
                init => init.SetPin(pin)).ConfigureAwait(false);
        }
    }
}
