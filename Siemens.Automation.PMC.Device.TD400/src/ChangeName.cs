/*
 * Device action that writes the name given through SetName to the TagFunction data point as
 * big-endian bytes, then lets the action queue continue.
 */
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.TD400
{
    [DeviceAction("ChangeName")]
	public class ChangeName : TD400DeviceAction, IChangeNameInit
	{
		private string _name;

		public ChangeName(IDeviceActionEnvironment environment) : base(environment) { }

		protected override async System.Threading.Tasks.Task ExecuteAsync(DeviceActionContext context)
		{
			// SetName must be called before the action runs, because _name has no value of its
			// own.
			var data = BigEndianConverter.GetBytes(_name).ToArray();
			await context.WriteDataPointAsync("TagFunction", new ByteArrayCommandValue(data));

			context.Queue.Continue();
		}

		public void SetName(string name)
		{
			_name = name;
		}
	}
}
