/*
 * Holds the Modbus address used as a fallback when none is configured.
 */
namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public struct BreakerAddress
	{
		public static readonly int Invalid = 126;
	}
}
