/*
 * The default device action. Its validation step inserts the connection check and the
 * configuration validation into the action queue and continues it. The returned task is already
 * complete, so the real work happens through the queue.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.EndDevice;

namespace Siemens.Automation.PMC.Device.AfddEm
{
    [DeviceAction("Default")]
    public class AfddEmDeviceAction : EndDeviceDeviceAction
    {
        public AfddEmDeviceAction(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            context.Queue.Insert(ValidateCanConnect, ValidateConfiguration);
            context.Queue.Continue();

            return Task.CompletedTask;
        }
    }
}
