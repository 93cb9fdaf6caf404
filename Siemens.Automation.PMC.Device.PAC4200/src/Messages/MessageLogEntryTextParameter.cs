/*
 * Carries a log entry into event text formatting together with the resolver that supplies culture
 * and time zone. When the resolver is missing, the invariant culture and UTC are used.
 */
using NodaTime;
using System.Globalization;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    using Core.Com;

    public struct MessageLogEntryTextParameter
    {
        internal MessageLogEntry Entry { get; }
        internal CultureInfo Culture => Resolver?.Culture ?? CultureInfo.InvariantCulture;
        internal DateTimeZone TimeZone => Resolver?.TimeZone ?? DateTimeZone.Utc;
        internal IMessageTextResolver Resolver { get; }
        internal MessageLogEntryTextParameter(MessageLogEntry entry, IMessageTextResolver resolver)
        {
            Entry = entry;
            Resolver = resolver;
        }
        /// <summary>
        /// This constructor builds a DeviceMessageTextResolver from the optional entries, culture
        /// and time zone, passing null as its first argument. Any of those three can be omitted.
        /// </summary>
        internal MessageLogEntryTextParameter(
            MessageLogEntry entry,
            IMessageLogEntries entries = default,
            CultureInfo culture = default,
            DateTimeZone timeZone = default
            ) : this(entry,
                new DeviceMessageTextResolver(
                    null,
                    entries,
                    culture,
                    timeZone))
        {
        }
    }
}
