/*
 * Identifies archive 1 and 2; the Aggregation names alias the same byte values.
 */
namespace Siemens.Automation.PMC.Core.Archive
{
	public enum Archive : byte
	{
		Undefined = 0x00,
		Archive1 = 0x01,
		Archive2 = 0x02,
		Aggregation1 = Archive1,
		Aggregation2 = Archive2
	}
}
