namespace Siemens.Automation.PMC.Core.Com
{
	public enum EventSeverity
	{
		[DisplayNameResource(typeof(Resource), "Information")]
		Information,

		[DisplayNameResource(typeof(Resource), "Warning")]
		Warning,

		[DisplayNameResource(typeof(Resource), "Alarm")]
		Alarm,

		// Names the callers use for the same values.
		Info = Information,
		Message = Information,
		Normal = Information,
		Error = Alarm
	}
}
