/*
 * Supplies a version designator through a single method.
 */
namespace Siemens.Automation.PMC.Core
{
	public interface IVersionInfo
	{
		VersionDesignator GetVersion();
	}
}
