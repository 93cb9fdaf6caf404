/*
 * Device action that writes the PIN given through SetPin to the PassKey data point as big-endian
 * bytes, then lets the action queue continue.
 */
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.TD400
{
    [DeviceAction("ChangePin")]
    public class ChangePin : TD400DeviceAction, IChangePinInit
	{
		private uint _pin;

		public ChangePin(IDeviceActionEnvironment environment) : base(environment)
		{
		}

		protected override async System.Threading.Tasks.Task ExecuteAsync(DeviceActionContext context)
		{
			// If SetPin was never called, the uint default of zero is written.
			var data = BigEndianConverter.GetBytes(_pin).ToArray();
			await context.WriteDataPointAsync("PassKey", new ByteArrayCommandValue(data));
			context.Queue.Continue();
		}

		public void SetPin(uint pin)
		{
			_pin = pin;
		}
	}
}
