/*
 * Implements the "Ping" device action by handing execution to a PingDeviceActionHelper bound to
 * this action. The payload, success flag and found type all come from that helper's state after it
 * has run.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    [DeviceAction("Ping")]
    public class Ping : Sentron3WADeviceAction, IPingDeviceAction
    {
        private readonly PingDeviceActionHelper _helper;

        public Ping(IDeviceActionEnvironment environment) : base(environment)
        {
            this._helper = new PingDeviceActionHelper().Init(this);
        }
        
        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            await this._helper.ExecuteAsync(context).ConfigureAwait(false);
            // The queue is only continued after the helper finishes. If the helper throws,
            // Continue is never reached.
            context.Queue.Continue();
        }

        JObject IContent.Payload => this._helper.Payload;

        bool IPingDeviceAction.IsSuccess => this._helper.IsSuccess;

        TypeId IPingDeviceAction.FoundType => this._helper.FoundType;
    }
}
