namespace Siemens.Automation.PMC.Core
{
	/// <summary>
	///     Market support configuration
	/// </summary>
	public enum Market
	{
		IEC = 0,
		UL = 1,

		Iec50 = IEC,
		Ul60 = UL,
		WW = IEC
	}
}
