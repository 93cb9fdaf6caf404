/*
 * Holds three settable flags: a device restart indication and the presence of modules in slots 1
 * and 2.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	public class DiagnosticsAndStatus
	{
		public bool RestartOfTheDevice { get; set; }
		public bool IsModuleInSlot1Present { get; set; }
		public bool IsModuleInSlot2Present { get; set; }
	}
}
