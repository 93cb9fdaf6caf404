/*
 * Checks a TD400 device by queuing steps on the context: an optional passkey check, a product and
 * order-number check, and a firmware comparison. Steps advance the shared queue by calling
 * Continue, and a step that returns early without calling it holds the queue.
 */
using Siemens.Automation.PMC.Core.Com;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Logging;
using System;
using System.Linq;

namespace Siemens.Automation.PMC.Device.TD400
{
    [DeviceAction("Default")]
    public class TD400DeviceAction : DeviceAction
    {
        public const string ActivateEtu = "ActivateEtu";
        /// <summary>
        /// Null when the one-argument constructor is used, which disables the passkey check.
        /// </summary>
        private readonly IPasswordCheckFeedback _pwdFeedbackHandler;

        public TD400DeviceAction(IDeviceActionEnvironment environment, IPasswordCheckFeedback pwdFeedbackHandler) : base(environment)
        {
            _pwdFeedbackHandler = pwdFeedbackHandler;
        }

        public TD400DeviceAction(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            if (_pwdFeedbackHandler != null)
            {
                context.Queue.Insert(ValidateDefaultPassword);
            }
            context.Queue.Insert(ValidateCanConnect,
                                 ValidateConfigurationAsync);

            context.Queue.Continue();
            return Task.CompletedTask;
        }

        private async Task ValidateCanConnect(DeviceActionContext context)
        {
            // If the product check fails, the method returns without reading data or calling
            // Continue.
            var productValidationSucceeded = await ValidateProductNameAsync(context).ConfigureAwait(false);
            if (!productValidationSucceeded)
            {
                return;
            }

            var parameterSet = await ((Core.ParameterSet.IParameterSetContainer)context.Device).GetPropertiesAsync().ConfigureAwait(false);
            var im0 = await context.ReadDataPointAsync<Im0Data>("TD_IM0_DATA").ConfigureAwait(false);
            // The order number and firmware revision come from the IM0 record.
            context.DeviceInformation.OrderNumber = im0.OrderId;
            context.DeviceInformation.FirmwareVersion = im0.SoftwareRevision;
            // The order number must be in the Variant drop-down list, or else an error is
            // reported.
            if (!context.DeviceInformation.IsOrderNumberSupported(parameterSet.Get<Core.ParameterSet.IProperty>("Variant").DropDownList))
            {
                FeedbackErrorUnknownOrderNumber(context);
                return;
            }

            context.Queue.Continue();
        }

        private async Task ValidateConfigurationAsync(DeviceActionContext context)
        {
            // Compares the firmware with the Firmware property and hands any differences to the
            // context without calling Continue.
            var validate = context.DeviceInformation.Validate();
            var parameterSet = await ((Core.ParameterSet.IParameterSetContainer)context.Device).GetPropertiesAsync().ConfigureAwait(false);
            validate.Firmware(parameterSet.Get<Core.ParameterSet.IProperty>("Firmware"));
            validate.QueryDifferences(context);
        }

        /// <summary>
        /// The read runs on a separate task, which the part returns so a refused change fails the
        /// action; the queue advances only when that task calls Continue.
        /// </summary>
        private Task ValidateDefaultPassword(DeviceActionContext context)
        {
            return Task.Run(async () =>
            {
                var dpValues = await context.ReadDataPointsAsync(new[] { "PasskeyStatus" }).ConfigureAwait(false);
                var passKeyStatus = dpValues.GetUShortValue("PasskeyStatus");
                // Zero skips the prompt; any nonzero value asks the user for a passkey.
                if (passKeyStatus > 0)
                {
                    var (result, pwd) = await _pwdFeedbackHandler.UserFeedback();
                    if (!result)
                    {
                        // Declining disconnects and then throws, failing the action through the
                        // returned task.
                        context.Communication.Disconnect(false);
                        throw new PasswordExpiredException("Password should be changed!");
                    }

                    // The uint passkey goes through BigEndianConverter and is written as a
                    // byte-array command value.
                    var data = BigEndianConverter.GetBytes(pwd).ToArray();
                    await context.WriteDataPointAsync("PassKey", new ByteArrayCommandValue(data));
                    // Requeues this check so the status is read again after the write, repeating
                    // until it reads zero or the user refuses.
                    context.Queue.Insert(ValidateDefaultPassword);
                }

                // Reached on the zero path and after a write, so the queue moves on.
                context.Queue.Continue();
            });
        }
    }
}
