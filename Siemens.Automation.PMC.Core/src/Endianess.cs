/*
 * Byte order choices; Little and Big alias the longer names.
 */
namespace Siemens.Automation.PMC.Core
{
	public enum Endianess
	{
		LittleEndian,
		BigEndian,

		Little = LittleEndian,
		Big = BigEndian
	}
}
