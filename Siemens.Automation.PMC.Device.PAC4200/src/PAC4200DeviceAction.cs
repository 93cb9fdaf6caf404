/*
 * Validates a PAC4200 in two queued steps. The first reads the product name and IM0 identification
 * and checks the order number and firmware against the project's Variant and Firmware lists. The
 * second compares the project configuration with device data, covering RS-485 and N-conductor
 * modules in each occupied slot and three identifier properties, then reports the differences.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Device.PAC;

namespace Siemens.Automation.PMC.Device.PAC4200
{
    [DeviceAction("Default")]
    public class PAC4200DeviceAction : DeviceAction
    {
        public PAC4200DeviceAction(IDeviceActionEnvironment environment) : base(environment) { }

        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            // Queues the connection check ahead of the configuration check.
            context.Queue.Insert(
                ValidateCanConnectAsync,
                ValidateConfigurationAsync);

            context.Queue.Continue();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Each early return leaves out the Continue call made at the end, which runs only when all
        /// three checks pass.
        /// </summary>
        private async Task ValidateCanConnectAsync(DeviceActionContext context)
        {
            var isValid = await ValidateProductNameAsync(context).ConfigureAwait(false);
            if (!isValid)
                return;

            var properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);

            //grab the DeviceInfo from the device
            var data = await context.ReadDataPointAsync<Core.Com.Im0Data>("IM0Data").ConfigureAwait(false);
            context.DeviceInformation.OrderNumber = data.OrderId;
            context.DeviceInformation.FirmwareVersion = data.SoftwareRevision;
            // Firmware is checked with strict matching turned off.
            context.DeviceInformation.IsStrictFirmwareCheck = false;

            // The order number read from IM0 must be in the Variant property's drop-down list, and
            // the firmware must be in the Firmware list.
            if (!context.DeviceInformation.IsOrderNumberSupported(properties.Get<IProperty>("Variant").DropDownList))
            {
                FeedbackErrorUnknownOrderNumber(context);
                return;
            }

            if (!context.DeviceInformation.IsFirmwareSupported(properties.Get<IProperty>("Firmware").DropDownList))
            {
                FeedbackErrorUnknownFirmwareVersion(context);
                return;
            }

            context.Queue.Continue();
        }

        private async Task ValidateConfigurationAsync(DeviceActionContext context)
        {
            var properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);

            // Collects every comparison on one validation object, and QueryDifferences at the end
            // reports them together.
            var validate = context.DeviceInformation.Validate();
            validate.OrderNumber(properties.Get<IProperty>("Variant"));
            validate.Firmware(properties.Get<IProperty>("Firmware"));

            // Reads the diagnostic status and the three identifier data points in a single call.
            var dataPoints = await context.ReadDataPointsAsync("Local_Device_Status/DiagnosticsAndStatus", "LocationIdentifier", "PlantIdentifier", "ConnectionType");
            var diagnosticsAndStatus = dataPoints.GetStructure<Core.Com.DiagnosticsAndStatus>("Local_Device_Status/DiagnosticsAndStatus");
            // A missing diagnostics structure counts as no module, so neither slot is validated.
            if (diagnosticsAndStatus?.IsModuleInSlot1Present == true)
            {
                // Each occupied slot is checked for both module kinds, using its own module info,
                // plugged-module and setting property names.
                await DeviceActionHelper
                    .ValidateRs485ModuleAsync(context, validate, properties, "Slot1_ModuleInfo", "Slot1_PluggedModule", "Slot1_PacRS485_Protocol")
                    .ConfigureAwait(false);

                await DeviceActionHelper
                    .ValidateNConductorModuleAsync(context, validate, properties, "Slot1_ModuleInfo", "Slot1_PluggedModule", "Slot1_NConductorData", "Slot1_NCONDUCTOR_adc2Mode", "Slot1_NCONDUCTOR_adc3Mode")
                    .ConfigureAwait(false);
            }

            if (diagnosticsAndStatus?.IsModuleInSlot2Present == true)
            {
                await DeviceActionHelper
                    .ValidateRs485ModuleAsync(context, validate, properties, "Slot2_ModuleInfo", "Slot2_PluggedModule", "Slot2_PacRS485_Protocol")
                    .ConfigureAwait(false);

                await DeviceActionHelper
                    .ValidateNConductorModuleAsync(context, validate, properties, "Slot2_ModuleInfo", "Slot2_PluggedModule", "Slot2_NConductorData", "Slot2_NCONDUCTOR_adc2Mode", "Slot2_NCONDUCTOR_adc3Mode")
                    .ConfigureAwait(false);
            }

            // These project properties are compared after any slot module validation.
            validate.Property(properties.Get<IProperty>("ConnectionType"));
            validate.Property(properties.Get<IProperty>("PlantIdentifier"));
            validate.Property(properties.Get<IProperty>("LocationIdentifier"));
            validate.QueryDifferences(context);
        }
    }
}
