namespace Siemens.Automation.PMC.Core
{
	public enum DateTimeFormat
	{
		S,
		S_Ms32,
		S_Ms,
		S7,
		YmdBCD
	}
}
