/*
 * Runs the PAC4200 ping action by handing execution and results to a ping helper. It inherits the
 * PAC4200 device action and exposes the helper's payload, success flag and found type through
 * interfaces.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200
{
    [DeviceAction("Ping")]
    public class Ping : PAC4200DeviceAction, IPingDeviceAction
    {
        private readonly PingDeviceActionHelper _helper;

        public Ping(IDeviceActionEnvironment environment) : base(environment)
        {
            // The helper is initialized with this action and a default (null) log.
            _helper = new PingDeviceActionHelper().Init(this, default(ILog));
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            await _helper.ExecuteAsync(context).ConfigureAwait(false);

            // Continues the queue only after the helper has finished.
            context.Queue.Continue();
        }

        /// <summary>
        /// All three interface members read from the helper, so they reflect the last ExecuteAsync
        /// run.
        /// </summary>
        JObject IContent.Payload => _helper.Payload;

        bool IPingDeviceAction.IsSuccess => _helper.IsSuccess;

        TypeId IPingDeviceAction.FoundType => _helper.FoundType;
    }
}
