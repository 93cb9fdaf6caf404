/*
 * Pairs a message log entry with the text resolver, so event definitions can format channel values
 * and item texts in the resolver's culture and time zone.
 */
using System.Globalization;
using NodaTime;
using NodaTime.Extensions;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public struct MessageLogEntryTextParameter
    {
        public MessageLogEntry Entry { get; }

        public CultureInfo Culture => Resolver.Culture;

        internal DateTimeZone TimeZone => Resolver.TimeZone;

        internal IMessageTextResolver Resolver { get; }

        public MessageLogEntryTextParameter(MessageLogEntry entry, IMessageTextResolver resolver)
        {
            Entry = entry;
            Resolver = resolver;
        }

        public string GetChannelValue(IChannel channel, float value)
        {
            // Formats the float as a valid reading of the channel and returns its display form.
            var channelValue = ChannelValue.Valid(channel, Culture, TimeZone);
            ValueFormatter.Format(value, channel, channelValue);
            return channelValue.ToDisplayString();
        }

        public string GetText(IParameterSetItem item)
        {
            // Strips tags from the item's localized text; "?" is returned whenever that result is
            // null.
            return Macros.RemoveTags(item?.GetText(Culture)) ?? "?";
        }
    }
}
