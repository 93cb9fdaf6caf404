/*
 * Process launching and waiting behind an interface; WaitForExit takes a timeout in milliseconds.
 */
using System.Diagnostics;

namespace Siemens.Automation.PMC.Core
{
	public interface IProcess
	{
		IProcess Start(string fileName, string arguments);

		IProcess Start(ProcessStartInfo info);

		string MainModuleInfoFileName { get; }

		bool WaitForExit(int milliseconds);
	}
}
