/*
 * Process environment and exit behind an interface, so they can be substituted.
 */
namespace Siemens.Automation.PMC.Core
{
	public interface IEnvironment
	{
		string CommandLine { get; }

		string CurrentDirectory { get; }

		bool IsUnix { get; }

		bool IsWindows { get; }

		void Exit(int exitCode);
	}
}
