/*
 * Ping device action that delegates execution to a PingDeviceActionHelper bound to this action,
 * along with its payload, success flag and found type. It continues the action queue once the
 * helper finishes.
 */
using Siemens.Automation.PMC.Core.Com;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.TD400
{
	[DeviceAction("Ping")]
	public class Ping : TD400DeviceAction, IPingDeviceAction
	{
		private readonly PingDeviceActionHelper _helper;

		public Ping(IDeviceActionEnvironment environment) : base(environment)
		{
			_helper = new PingDeviceActionHelper().Init(this);
		}

		protected override async Task ExecuteAsync(DeviceActionContext context)
		{
			await _helper.ExecuteAsync(context).ConfigureAwait(false);
			// Continue is reached only when the helper completes without throwing.
			context.Queue.Continue();
		}

		Newtonsoft.Json.Linq.JObject IContent.Payload => _helper.Payload;

		bool IPingDeviceAction.IsSuccess => _helper.IsSuccess;

		TypeId IPingDeviceAction.FoundType => _helper.FoundType;
	}
}
