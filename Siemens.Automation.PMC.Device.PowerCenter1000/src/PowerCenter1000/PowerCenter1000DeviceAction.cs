/*
 * Default device action for the PowerCenter 1000; its validation step queues two checks in a fixed
 * order. The first check reads the IDENT_IM0 identification data, stores the order number and
 * firmware in DeviceInformation and rejects unsupported order numbers. The second check compares
 * the configured variant with what was read. The derived actions shown inherit this validation and
 * add only their own execution.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    [DeviceAction("Default")]
    public class PowerCenter1000DeviceAction : DeviceAction
    {
        public const string EndDeviceDiscover = "EndDeviceDiscover";
        public const string AddEndDevice = "AddEndDevice";
        public const string RemoveEndDevice = "RemoveEndDevice";

        public PowerCenter1000DeviceAction(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            // ValidateConfiguration is queued after ValidateCanConnect because it validates the
            // order number and firmware that ValidateCanConnect stores in DeviceInformation.
            context.Queue.Insert(this.ValidateCanConnect, this.ValidateConfiguration);
            context.Queue.Continue();

            return Task.CompletedTask;
        }

        protected async Task ValidateCanConnect(DeviceActionContext context)
        {
            IParameterSetItemInstances properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);
            var im0Data = await context.ReadDataPointAsync<Im0Data>("IDENT_IM0").ConfigureAwait(false);
            context.DeviceInformation.OrderNumber = im0Data.OrderId;
            context.DeviceInformation.FirmwareVersion = im0Data.SoftwareRevision;
            // The firmware is recorded but not checked strictly, so in this step only the order
            // number decides whether the device is accepted.
            context.DeviceInformation.IsStrictFirmwareCheck = false;

            if (!context.DeviceInformation.IsOrderNumberSupported(properties.Get<IProperty>("Variant").DropDownList))
            {
                base.FeedbackErrorUnknownOrderNumber(context);
                // Error feedback is given and Continue is skipped on this path; only the success
                // path below calls it.
                return;
            }

            context.Queue.Continue();
        }

        protected async Task ValidateConfiguration(DeviceActionContext context)
        {
            IParameterSetItemInstances properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);

            DeviceInformation.Validation validation = context.DeviceInformation.Validate();
            validation.OrderNumber(properties.Get<IProperty>("Variant"));
            // Unlike ValidateCanConnect, this step does not call Continue itself.
            validation.QueryDifferences(context);
        }
    }
}
