namespace Siemens.Automation.PMC.Core.Com
{
	public enum EventCategory
	{
		[DisplayNameResource(typeof(Resource), "Undefined")]
		Undefined,

		/// <summary>
		///     A system event, focused to the systems health and procedure of operation. If this event occurs, if may be a hint,
		///     that the system is no longer capable of serving same or all functions.
		/// </summary>
		[DisplayNameResource(typeof(Resource), "System")]
		System,

		/// <summary>
		///     An operation event is something that should be watched in terms of reach limit or to follow all of the systems
		///     events as okay.
		/// </summary>
		[DisplayNameResource(typeof(Resource), "Operation")]
		Operation,

		/// <summary>
		/// An (user) event, wich has be triggered by acting, request something.
		/// </summary>
		[DisplayNameResource(typeof(Resource), "ManualOperation")]
		ManualOperation,

		// Categories the devices give their own events. Only Warning and Information have a display
		// name in the resources.
		OperatingInstructions,
		Device,
		Measurement,
		DisruptionsInNetwork,
		Failure,
		Error,
		[DisplayNameResource(typeof(Resource), "Warning")]
		Warning,
		[DisplayNameResource(typeof(Resource), "Information")]
		Information,
		Firmware,
		LegacyOnly,
		Alert,
		AlarmError,
		Status,
		Debug,
		Parameter,

		Unknown = Undefined,
		Info = Information
	}
}
