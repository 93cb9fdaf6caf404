/*
 * Runs the shared ping logic for this breaker and exposes its payload, success flag and detected
 * type through the ping interfaces. The helper does all the work; this action only tells the queue
 * to continue once the helper has finished.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DeviceAction("Ping")]
    internal class Ping : Sentron3WLDeviceAction, IPingDeviceAction
    {
        private readonly PingDeviceActionHelper _helper;

        public Ping(IDeviceActionEnvironment environment) : base(environment)
        {
            // Init receives this action, so the helper is bound to this instance from construction
            // onward.
            _helper = new PingDeviceActionHelper().Init(this);
        }

        JObject IContent.Payload => _helper.Payload;

        /// <summary>
        /// Performs the actual work
        /// </summary>
        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            await _helper.ExecuteAsync(context).ConfigureAwait(false);
            // Continue runs only after the helper's task completes; if the helper throws, Continue
            // is skipped and the exception propagates to the caller.
            context.Queue.Continue();
        }

        bool IPingDeviceAction.IsSuccess => _helper.IsSuccess;

        TypeId IPingDeviceAction.FoundType => _helper.FoundType;
    }
}
