namespace Siemens.Automation.PMC.Core
{
	public enum DateTimeFormat
	{
		S,
		S_Ms32,
		S_Ms,
		S7,
		YmdBCD,

		// Names the callers use for the same formats.
		UnixTime = S,
		S7DT = S,
		SiemensUtc = S,
		DateTimeExtended = S,
		Date = S,
		Raw = S_Ms32,
		S7BCD12 = S7,
		DateAndTime = S7,
		S7IEC9075byte4 = YmdBCD
	}
}
