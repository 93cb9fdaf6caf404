/*
 * A ping device action that hands the ping to a helper built around this action. It then runs the
 * base action's ghost validation and finally lets the action queue continue. The payload, success
 * flag and found type are read straight from that helper, so they reflect the last helper run.
 */
using Newtonsoft.Json.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	[DeviceAction("Ping")]
	public class Ping : Sentron3VADeviceAction, IPingDeviceAction
	{
		private readonly PingDeviceActionHelper _helper;

		public Ping(IDeviceActionEnvironment environment, ISentron3VADeviceActionConfiguration configuration)
			: base(environment, configuration)
		{
			_helper = new PingDeviceActionHelper().Init(this);
		}

		protected override async Task ExecuteAsync(DeviceActionContext context)
		{
			await _helper.ExecuteAsync(context).ConfigureAwait(false);
			await ValidateGhostAsync(context).ConfigureAwait(false);
			context.Queue.Continue();
		}

		JObject IContent.Payload => _helper.Payload;

		bool IPingDeviceAction.IsSuccess => _helper.IsSuccess;

		TypeId IPingDeviceAction.FoundType => _helper.FoundType;
	}
}
