/*
 * Returns the archive's byte value, for example 2 for Archive2.
 */
namespace Siemens.Automation.PMC.Core.Archive
{
	public static class ArchiveExtensions
	{
		public static byte ToId(this Archive archive)
		{
			return (byte) archive;
		}
	}
}
