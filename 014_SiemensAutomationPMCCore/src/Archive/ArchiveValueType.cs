namespace Siemens.Automation.PMC.Core.Archive
{
	public enum ArchiveValueType
	{
		Undefined,
		AbsoluteValue,
		AverageValue
	}
}
