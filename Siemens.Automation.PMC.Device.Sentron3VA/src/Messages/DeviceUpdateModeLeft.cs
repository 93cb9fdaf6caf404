/*
 * Defines a debug-category event whose text reports either an aborted update or a confirmed one,
 * showing two version strings.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

// ReSharper disable PossibleNullReferenceException

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class DeviceUpdateModeLeft : Event
    {
        internal override EventCategory Category => EventCategory.Debug;
        internal override EventId       Id       => EventIds.DeviceUpdateModeLeft;
        internal override string        Mnemonic => "DEVICE_UPDATE_MODE_LEFT";
        
        internal override int[] GetSizesOfParameter()
        {
            // Two four-sized values, rendered as version strings, are followed by a one-sized
            // flag.
            return new [] {4, 4, 1};
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // A true flag in the third value returns the aborted text and ignores the versions.
            // Otherwise the first and second values fill the two placeholders of the confirmed
            // text, in that order.
            if (parameter.Entry.EscortValues[2].ToBool())
            {
                return Task.FromResult(GetResource("EventDeviceUpdateModeLeftAborted", parameter.Culture));
            }
            return Task.FromResult(string.Format(GetResource("EventDeviceUpdateModeLeftConfirmed", parameter.Culture),
                                                 parameter.Entry.EscortValues[0].ToVersionString(),
                                                 parameter.Entry.EscortValues[1].ToVersionString()));
        }
    }
}
