/*
 * Pairs a delayed acknowledge status with a register address.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    public class DelayedAcknowledgeCommandStatus
    {
        public DelayedAcknowledgeStatus Status { get; set; }
        public ushort  RegisterAddress { get; set; }
    }
}
