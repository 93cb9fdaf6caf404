/*
 * Default action for SmartFuse devices. Validation queues a connection check and then this class's
 * configuration check. That check compares the fuse order number read from the device, and the
 * device's order number, against the configured properties before it asks about any differences.
 */
using System.Threading.Tasks;
using System.Globalization;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.EndDevice;

namespace Siemens.Automation.PMC.Device.SmartFuse
{
    [DeviceAction("Default")]
    public class SmartFuseDeviceAction : EndDeviceDeviceAction
    {
        public SmartFuseDeviceAction(IDeviceActionEnvironment environment) : base(environment) { }

        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            context.Queue.Insert(
                ValidateCanConnect,
                ValidateConfiguration
                );
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Inside this class the name resolves to this method, so this is the check queued during
        /// validation.
        /// </summary>
        async Task ValidateConfiguration(DeviceActionContext context)
        {
            var validate = context.DeviceInformation.Validate();
            var properties = await ((IParameterSetContainer) context.Device).GetPropertiesAsync().ConfigureAwait(false);
            // The order number is read from the device, converted for the current culture and
            // trimmed at the end, so trailing spaces do not count as a difference.
            var fuseOrderNumber = (await context.ReadDataPointsAsync("IDENT_FUSE_ORDER_NUMBER").ConfigureAwait(false)).GetValue("IDENT_FUSE_ORDER_NUMBER", CultureInfo.CurrentCulture).ToDisplayString().TrimEnd();
            validate.Property(fuseOrderNumber, properties.Get<IProperty>("IDENT_FUSE_ORDER_NUMBER"));
            validate.OrderNumber(properties.Get<IProperty>("Variant"));
            // This runs only after both comparisons have been added to the validator, so it sees
            // every difference found.
            validate.QueryDifferences(context);
        }
    }
}
