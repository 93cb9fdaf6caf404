/*
 * A message counts as valid only when it exists and its Reason byte is non-zero.
 */
namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public static class BreakerMessageExtensions
    {
        public static bool IsValid(this BreakerMessage message)
        {
            return message != null && message.Reason != 0;
        }
    }
}
