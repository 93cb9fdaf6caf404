/*
 * Default device action for this device type, which the other actions derive from. Its validation
 * queues two checks in order. ValidateCanConnect confirms the product name, reads the IM0 data
 * block into the device information, and rejects an order number or firmware that is not in the
 * project's Variant and Firmware drop-down lists. ValidateConfiguration then compares the order
 * number, the firmware and three identification properties against the project and queries the
 * differences.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC3100
{
    [DeviceAction("Default")]
    public class PAC3100DeviceAction : DeviceAction
    {
        public PAC3100DeviceAction(IDeviceActionEnvironment environment) : base(environment)
        {            
        }

        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            // Both steps are queued in this order before the queue is advanced.
            context.Queue.Insert(ValidateCanConnect, ValidateConfiguration);
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        async Task ValidateCanConnect(DeviceActionContext context)
        {
            // A failed product-name check returns without calling Continue, so this method does
            // not move the queue on to the next step.
            if (!await ValidateProductNameAsync(context).ConfigureAwait(false))
            {
                return;
            }

            var properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);
            var im0Data = await context.ReadDataPointAsync<Im0Data>("IM0Data").ConfigureAwait(false);
            context.DeviceInformation.OrderNumber = im0Data.OrderId;
            context.DeviceInformation.FirmwareVersion = im0Data.SoftwareRevision;
            context.DeviceInformation.IsStrictFirmwareCheck = false; // We don't know on all levels the correct firmware

            {
                var property = properties.Get<IProperty>("Variant");
                // The order number is checked before the firmware. Each check reports its feedback
                // and returns early, leaving the queue unadvanced.
                if (!context.DeviceInformation.IsOrderNumberSupported(property.DropDownList))
                {
                    FeedbackErrorUnknownOrderNumber(context);
                    return;
                }
            }

            {
                var property = properties.Get<IProperty>("Firmware");
                if (!context.DeviceInformation.IsFirmwareSupported(property.DropDownList))
                {
                    FeedbackErrorUnknownFirmwareVersion(context);
                    return;
                }
            }

            context.Queue.Continue();
        }

        async Task ValidateConfiguration(DeviceActionContext context)
        {
            var properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);
            var validate = context.DeviceInformation.Validate();
            validate.OrderNumber(properties.Get<IProperty>("Variant"));
            validate.Firmware(properties.Get<IProperty>("Firmware"));

            // The three identification data points are read from the device before their
            // properties are validated.
            await context.ReadDataPointsAsync("LocationIdentifier", "PlantIdentifier", "ConnectionType").ConfigureAwait(false);
            validate.Property(properties.Get<IProperty>("ConnectionType"));
            validate.Property(properties.Get<IProperty>("PlantIdentifier"));
            validate.Property(properties.Get<IProperty>("LocationIdentifier"));
            validate.QueryDifferences(context);
        }
    }
}
