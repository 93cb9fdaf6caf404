/*
 * Two-bit breaker position codes. The aliases share values with these, so they match the same
 * switch cases.
 */
namespace Siemens.Automation.PMC.Device.Breaker
{
	public enum PositionOfCircuitBreaker : byte
	{
		Disconnected = 0b0,
		Operational = 0b1,
		Test = 0b10,
		NotPresent = 0b11,

		Connected = Operational,
		Operation = Operational,
		EndPosition1 = Operational,
		Unsupported = NotPresent
	}
}
