/*
 * Adds named flag checks to TripLogSelector, each passing its matching constant to IsSet, so
 * parsing code can test whether each optional part is present.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public static class TripLogSelectorExtensions
    {
        public static bool IsTimestampSet(this TripLogSelector selector)
        {
            return selector.IsSet(TripLogSelector.Timestamp);
        }

        public static bool IsMCCBTripInfoSet(this TripLogSelector selector)
        {
            return selector.IsSet(TripLogSelector.MCCBTripInfo);
        }
    }
}
