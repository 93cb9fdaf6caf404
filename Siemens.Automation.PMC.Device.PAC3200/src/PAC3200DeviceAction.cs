/*
 * Serves as the default PAC3200 device action, and its validation step queues two checks: first
 * whether the device can be identified, then whether its configuration matches the project. Both
 * checks share the DeviceActionContext and read project properties from the device's parameter
 * set. ValidateCanConnect compares the order number and firmware read from the device with the
 * project's drop-down lists. ValidateConfiguration collects property comparisons in one validator
 * and reports them through QueryDifferences.
 */
using System.Threading.Tasks;

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    [DeviceAction(DeviceActionName.Default)]
    public class PAC3200DeviceAction : DeviceAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceAction"/> class.
        /// </summary>
        /// <param name="environment">The device action environment.</param>
        public PAC3200DeviceAction(IDeviceActionEnvironment environment)
            : base(environment)
        { }

        /// <summary>
        /// Establishes the appropriate check execution queue structure.
        /// </summary>
        /// <param name="context"></param>
        /// <returns>Awaitable task.</returns>
        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            // The two checks are inserted in this order and Continue hands the queue on, so this
            // method itself returns at once.
            context.Queue.Insert(ValidateCanConnect, ValidateConfiguration);
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        private async Task ValidateCanConnect(DeviceActionContext context)
        {
            // A failed product name check ends this step without calling Continue.
            if(!await ValidateProductNameAsync(context).ConfigureAwait(false)) return;

            // Project-side properties, whose Variant and Firmware drop-down lists hold the allowed
            // values.
            var device = await ((IParameterSetContainer)context.Device).GetPropertiesAsync().ConfigureAwait(false);
            // Check product variant and firmware version
            var data = await context.ReadDataPointAsync<Im0Data>("IM0Data").ConfigureAwait(false);
            // Values read from the IM0 record become the device information that is checked below.
            context.DeviceInformation.OrderNumber = data.OrderId;   // product variant
            context.DeviceInformation.FirmwareVersion = data.SoftwareRevision;
            context.DeviceInformation.IsStrictFirmwareCheck = false;
            // The device's order number must appear in the Variant drop-down list; otherwise an
            // unknown order number is reported and the step ends before firmware is checked.
            if (!context.DeviceInformation.IsOrderNumberSupported(
                    device.Get<Automation.PMC.Core.ParameterSet.IProperty>("Variant").DropDownList)
            )
            {
                FeedbackErrorUnknownOrderNumber(context);
                return;
            }

            // Firmware is checked the same way, against the Firmware drop-down list.
            if (!context.DeviceInformation.IsFirmwareSupported(
                    device.Get<Automation.PMC.Core.ParameterSet.IProperty>("Firmware").DropDownList)
            )
            {
                FeedbackErrorUnknownFirmwareVersion(context);
                return;
            }

            // Reached only when the product name, order number and firmware checks have all
            // passed.
            context.Queue.Continue();
        }

        private async Task ValidateConfiguration(DeviceActionContext context)
        {
            var device = await ((IParameterSetContainer)context.Device).GetPropertiesAsync().ConfigureAwait(false);
            // The validator collects comparisons from here on, and QueryDifferences at the end
            // reports all of them together.
            var validate = context.DeviceInformation.Validate();
            validate.OrderNumber(device.Get<Automation.PMC.Core.ParameterSet.IProperty>("Variant"));
            validate.Firmware(device.Get<Automation.PMC.Core.ParameterSet.IProperty>("Firmware"));
            // The status structure, both identifiers and the connection type are read in one call.
            var comDataPoints = await context.ReadDataPointsAsync(
#pragma warning disable CA1861 // Prefer 'static readonly' fields over constant array arguments
                                                    new[]
#pragma warning restore CA1861 // Prefer 'static readonly' fields over constant array arguments
                                                    {
                                                        "Local_Device_Status/DiagnosticsAndStatus",
                                                        "LocationIdentifier",
                                                        "PlantIdentifier",
                                                        "ConnectionType",
                                                    }
            );
            // A missing status structure counts as no module in slot 1, because the
            // null-conditional result falls back to false and the N conductor check is skipped.
            var deviceStatus = comDataPoints.GetStructure<DiagnosticsAndStatus>("Local_Device_Status/DiagnosticsAndStatus");
            // check NConductor module
            if (deviceStatus?.IsModuleInSlot1Present ?? false)
            {
                // The slot 1 data point names are passed in, so the shared helper adds its module
                // comparisons to the same validator.
                await  Device.PAC.DeviceActionHelper.ValidateNConductorModuleAsync(
                    context,
                    validate,
                    device,
                    "Slot1_ModuleInfo",
                    "Slot1_PluggedModule",
                    "Slot1_NConductorData",
                    "Slot1_NCONDUCTOR_adc2Mode", 
                    "Slot1_NCONDUCTOR_adc3Mode").ConfigureAwait(false);
            }
            // These properties are added after the module check and before QueryDifferences, so
            // they are included in the report.
            validate.Property(device.Get<Automation.PMC.Core.ParameterSet.IProperty>("ConnectionType"));
            validate.Property(device.Get<Automation.PMC.Core.ParameterSet.IProperty>("PlantIdentifier"));
            validate.Property(device.Get<Automation.PMC.Core.ParameterSet.IProperty>("LocationIdentifier"));
            validate.QueryDifferences(context);
        }
    }
}
