/*
 * Runs the ping device action for the PAC2200 by handing the work and its results, namely the
 * payload, success flag and found type, to a shared ping helper.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;


namespace Siemens.Automation.PMC.Device.PAC2200
{
	[DeviceAction("Ping")]
	public class Ping : PAC2200DeviceAction, IPingDeviceAction
	{
        private readonly PingDeviceActionHelper _helper;
        
        public Ping(IDeviceActionEnvironment environment) : base(environment)
        {
            _helper = new PingDeviceActionHelper().Init(this);
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            await _helper.ExecuteAsync(context).ConfigureAwait(false);
            // Continue runs only after the helper finishes, so its results are set before the
            // queue moves on.
            context.Queue.Continue();
        }

        Newtonsoft.Json.Linq.JObject IContent.Payload => _helper.Payload;
        bool IPingDeviceAction.IsSuccess => _helper.IsSuccess;
        TypeId IPingDeviceAction.FoundType => _helper.FoundType;
    }
}
