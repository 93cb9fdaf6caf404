/*
 * Ping action for this device type. All of the work is done by a PingDeviceActionHelper
 * initialised with this action, and the payload, success flag and found type are read back from
 * that helper.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3100
{
    [DeviceAction("Ping")]
    public class Ping : PAC3100DeviceAction, IPingDeviceAction
    {
        readonly PingDeviceActionHelper _helper;

        public Ping(IDeviceActionEnvironment environment) : base(environment)
        {
            _helper = new PingDeviceActionHelper().Init(this, null);
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            await _helper.ExecuteAsync(context);
            // The queue advances only after the helper's execution has finished.
            context.Queue.Continue();
        }

        JObject IContent.Payload => _helper.Payload;
        bool IPingDeviceAction.IsSuccess => _helper.IsSuccess;
        TypeId IPingDeviceAction.FoundType => _helper.FoundType;
    }
}
