/*
 * Runs the default PAC2200 device action. Validation queues two steps: a connect check that reads
 * IM0 identity data and compares order number and firmware with the device's allowed values, then
 * a configuration check that compares stored properties with values read from the device. A step
 * advances the queue only by calling Continue.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Com;

#pragma warning disable 618

namespace Siemens.Automation.PMC.Device.PAC2200
{
	[DeviceAction("Default")]
	public class PAC2200DeviceAction : DeviceAction
	{
        public PAC2200DeviceAction(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            // Both checks are queued, connect check first, and Continue starts them.
            context.Queue.Insert(ValidateCanConnect, ValidateConfiguration);
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        private async Task ValidateCanConnect(DeviceActionContext context)
        {
            // A failed product-name check returns before any IM0 read and without calling
            // Continue.
            if (!await ValidateProductNameAsync(context).ConfigureAwait(false))
                return;
            
            var properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);
            var im0Data = await context.ReadDataPointAsync<Im0Data>("IM0Data").ConfigureAwait(false);
            context.DeviceInformation.OrderNumber = im0Data.OrderId;
            context.DeviceInformation.FirmwareVersion = im0Data.SoftwareRevision;
            // Order number and firmware come from the IM0 record, and the firmware comparison is
            // marked non-strict.
            context.DeviceInformation.IsStrictFirmwareCheck = false;

            // Each mismatch reports its own error and returns without Continue, so firmware is
            // checked only after the order number passes.
            if (!context.DeviceInformation.IsOrderNumberSupported(properties.Get<IProperty>("Variant").DropDownList)) {
                FeedbackErrorUnknownOrderNumber(context);
                return;
            }
            if (!context.DeviceInformation.IsFirmwareSupported(properties.Get<IProperty>("Firmware").DropDownList)) {
                FeedbackErrorUnknownFirmwareVersion(context);
                return;
            }

            context.Queue.Continue();
        }

        private async Task ValidateConfiguration(DeviceActionContext context)
        {
            var properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);
            var validate = context.DeviceInformation.Validate();

            validate.OrderNumber(properties.Get<IProperty>("Variant"));
            validate.Firmware(properties.Get<IProperty>("Firmware"));
            // The device values are read before those three properties are validated.
            await context.ReadDataPointsAsync("LocationIdentifier", "PlantIdentifier", "ConnectionType");
            validate.Property(properties.Get<IProperty>("ConnectionType"));
            validate.Property(properties.Get<IProperty>("PlantIdentifier"));
            validate.Property(properties.Get<IProperty>("LocationIdentifier"));
            validate.QueryDifferences(context);
        }
    }
}
