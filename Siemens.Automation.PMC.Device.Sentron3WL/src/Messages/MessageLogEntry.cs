/*
 * Wraps one BreakerMessage read from a trip or warning log channel as an IMessageLogEntry.
 * EventId, EventOid and Severity are recomputed on each access from the stored event type and the
 * message's reason and timestamp. The display text is resolved through MessagesHelper.GetText.
 * CompareTo orders entries by timestamp, then by EventIds.Compare, reason and severity, and
 * MessagesHelper uses that order to pick the latest entry. Serialization turns the message back
 * into bytes through BreakerMessageStructureFactory.
 */
namespace Siemens.Automation.PMC.Device.Sentron3WL.Messages
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Core.Com;
    using Core.ParameterSet;
    using NodaTime;
    using System.Collections.Generic;
    using Siemens.Automation.PMC.Core.Project;
    using System.Diagnostics;

    [DebuggerDisplay("OID={EventOid},ID={EventId},Timestamp={Timestamp}")]
    internal class MessageLogEntry : IMessageLogEntry, IMessageLogEntrySerializer, IComparable<MessageLogEntry>
    {
        private readonly Sentron3WLEventType _eventType;
        private readonly BreakerMessage _breakerMessage;

        /// <summary>
        /// Five trip channels and ten warning channels; GetEventType consults only the trip set.
        /// </summary>
        public static readonly HashSet<string> TripChannelNames = new HashSet<string>
            {
                "StatusValues/DiagTripLog/Diag_1st_Trip",
                "StatusValues/DiagTripLog/Diag_2nd_Trip",
                "StatusValues/DiagTripLog/Diag_3rd_Trip",
                "StatusValues/DiagTripLog/Diag_4th_Trip",
                "StatusValues/DiagTripLog/Diag_5th_Trip",
            };

        public static readonly HashSet<string> WarningChannelNames = new HashSet<string>
            {
                "StatusValues/DiagWarningLog/Diag_1st_Warning",
                "StatusValues/DiagWarningLog/Diag_2nd_Warning",
                "StatusValues/DiagWarningLog/Diag_3rd_Warning",
                "StatusValues/DiagWarningLog/Diag_4th_Warning",
                "StatusValues/DiagWarningLog/Diag_5th_Warning",
                "StatusValues/DiagWarningLog/Diag_6th_Warning",
                "StatusValues/DiagWarningLog/Diag_7th_Warning",
                "StatusValues/DiagWarningLog/Diag_8th_Warning",
                "StatusValues/DiagWarningLog/Diag_9th_Warning",
                "StatusValues/DiagWarningLog/Diag_10th_Warning",
            };


        /// <summary>
        /// Any name not in TripChannelNames is classed as Warning, even one that is also absent
        /// from WarningChannelNames.
        /// </summary>
        public static Sentron3WLEventType GetEventType(string name)
        {
            return TripChannelNames.Contains(name) ? Sentron3WLEventType.Trip : Sentron3WLEventType.Warning;
        }

        internal MessageLogEntry(Sentron3WLEventType eventType, BreakerMessage breakerMessage)
        {
            _eventType = eventType;
            _breakerMessage = breakerMessage;
        }

        EventId IMessageLogEntry.EventId => EventId;

        EventOid IMessageLogEntry.EventOid => EventOid;

        /// <summary>
        /// Category is Warning for trips as well; Severity is what tells trips and warnings apart.
        /// </summary>
        EventCategory IMessageLogEntry.Category => EventCategory.Warning;

        EventSeverity IMessageLogEntry.Severity => Severity;

        Instant IMessageLogEntry.Timestamp => Timestamp;

        TimestampQuality IMessageLogEntry.TimestampQuality => TimestampQuality.Device;


        async Task<string> IMessageLogEntry.GetTextAsync(IMessageTextResolver resolver)
        {
            // The parameter set is loaded asynchronously, and ConfigureAwait(false) lets the text
            // lookup continue off the caller's context.
            return MessagesHelper.GetText(await Sentron3WL.TypeId.GetParameterSetAsync().ConfigureAwait(false), this, resolver.Culture);
        }

        Task<IReadOnlyCollection<IMessageLogEntryDetail>> IMessageLogEntry.GetDetailsAsync(IMessageTextResolver resolver)
        {
            return Task.FromResult((IReadOnlyCollection<IMessageLogEntryDetail>)Array.Empty<IMessageLogEntryDetail>());
        }

        byte[] IMessageLogEntrySerializer.Serialize()
        {
            return GetBinary().ToArray();
        }

        internal EventId EventId => EventIds.Get(_eventType, _breakerMessage.Reason);

        /// <summary>
        /// Builds the object id from three parts: the timestamp in whole Unix seconds, the reason
        /// byte and the event type value.
        /// </summary>
        internal EventOid EventOid => EventOid.FromUInt(
            (uint)_breakerMessage.Timestamp.ToUnixTimeSeconds(),
            _breakerMessage.Reason,
            (uint)_eventType);

        /// <summary>
        /// Trips map to Error and everything else to Warning. MessageLogEntryFactory reverses this
        /// mapping when it rebuilds entries.
        /// </summary>
        internal EventSeverity Severity => _eventType == Sentron3WLEventType.Trip ? EventSeverity.Error : EventSeverity.Warning;

        internal Instant Timestamp => _breakerMessage.Timestamp;

        /// <summary>
        /// An entry without a message sorts first, and two such entries compare equal. Otherwise
        /// the earlier timestamp sorts first. On equal timestamps the order falls to
        /// EventIds.Compare, then the lower reason, then the lower severity.
        /// </summary>
        public int CompareTo(MessageLogEntry other)
        {
            if (_breakerMessage == null)
            {
                return other._breakerMessage == null ? 0 : -1;
            }
            if (other._breakerMessage == null)
            {
                return 1;
            }
            if (Timestamp < other.Timestamp)
            {
                return -1;
            }
            if (Timestamp > other.Timestamp)
            {
                return 1;
            }

            // This check has to come before the reason comparison. For example, the OverTemp trip
            // (reason 8) and OverTemp_Coming (reason 15) at the same instant would otherwise order
            // 8 before 15 and make the warning the last entry.
            var compare = EventIds.Compare(EventId, other.EventId);
            if (compare != 0)
            {
                return compare;
            }
            if (_breakerMessage.Reason < other._breakerMessage.Reason)
            {
                return -1;
            }
            if (_breakerMessage.Reason > other._breakerMessage.Reason)
            {
                return 1;
            }
            if (Severity < other.Severity)
            {
                return -1;
            }
            if (Severity > other.Severity)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Rebuilds the raw message bytes from the wrapped BreakerMessage; Serialize copies them
        /// into an array.
        /// </summary>
        internal IEnumerable<byte> GetBinary()
        {
            BreakerMessageStructureFactory factory = new BreakerMessageStructureFactory(_breakerMessage);
            return factory.Bytes;
        }
    }
}
