/*
 * Acknowledge states stored as 16-bit values; Running aliases InProgress (1).
 */
namespace Siemens.Automation.PMC.Core.Com
{
	public enum DelayedAcknowledgeStatus : ushort
	{
		Idle = 0x0000,
		InProgress = 0x0001,
		Success = 0x0002,
		Failure = 0x0003,
		Running = InProgress
	}
}
