/*
 * Ping action that hands all its work to a PingDeviceActionHelper and exposes the helper's success
 * flag, found type and JSON payload through explicit interface members.
 */
using System.Threading.Tasks;

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    [DeviceAction("Ping")]
    public class Ping : PowerCenter1000DeviceAction, 
        IPingDeviceAction
    {
        private readonly PingDeviceActionHelper _helper;

        public Ping(IDeviceActionEnvironment environment) : base(environment) => _helper = new PingDeviceActionHelper().Init(this);

        Newtonsoft.Json.Linq.JObject IContent.Payload => _helper.Payload;

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            await _helper.ExecuteAsync(context).ConfigureAwait(false);
            // Reached only after the helper's run completes, so an exception from the helper skips
            // Continue.
            context.Queue.Continue();    
        }

        bool IPingDeviceAction.IsSuccess => _helper.IsSuccess;

        TypeId IPingDeviceAction.FoundType => _helper.FoundType;
    }
}
