namespace Siemens.Automation.PMC.Core.Archive
{
	public enum ArchiveValueType
	{
		Undefined,
		AbsoluteValue,
		AverageValue,
		/// <summary>
		/// Change between two archive intervals rather than an absolute reading.
		/// </summary>
		Difference,

		// Names the callers use for the same values.
		VALUE = AbsoluteValue,
		DataSet = AbsoluteValue,
		Discrete = AbsoluteValue,
		Cumulative = AbsoluteValue,
		Normal = AverageValue
	}
}
