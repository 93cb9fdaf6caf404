using System;

namespace Siemens.Automation.PMC.Core.Com
{
	[Flags]
	public enum DeviceValidationFlags
	{
		/// <summary>
		/// Zero, so it cannot be tested with HasFlag; any value passes that test.
		/// </summary>
		Disabled = 0x0, // this device validation flag will be ignored
		Quiet    = 0x1, // if there is a wrong value is detected, this flag will suppress any GUI related window.
		Break    = 0x2, // if there is a wrong value is detected, break and return false
		Continue = 0x4, // if there is a wrong value is detected, continue but return false
		Overwrite = 0x8, // if there is a wrong value is detected, overwrite it with correct value without displaying any GUI related stuff.
		/// <summary>
		/// Same value as Overwrite, so the two names cannot be told apart at runtime.
		/// </summary>
		Default = 0x8 // Overwrite
	}
}
