/*
 * Picks the newest valid breaker message among a set of log channels and resolves an entry's
 * display text. Both overloads fetch the message for each channel name, class it as trip or
 * warning by that name, and drop invalid messages. They then sort the rest with
 * MessageLogEntry.CompareTo and return the last one, or null when none is valid. GetText splits
 * the EventId into a text list and a reason value.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.Messages
{
    public static class MessagesHelper
    {
        public static IMessageLogEntry GetLatestMessageLogEntry(IEnumerable<(string dataPoint, BreakerMessage message)> values, IEnumerable<string> dataPointNames)
        {
            // First throws InvalidOperationException when a channel name has no matching value, so
            // every name passed must appear in values.
            var entries = from x in dataPointNames
                select (value: values.First(bm => bm.dataPoint == x).message, MessageLogEntry.GetEventType(x)) into x
                where x.value.IsValid()
                select new MessageLogEntry(x.Item2, x.value) into x
                orderby x
                select x;
            return entries.LastOrDefault();
        }

        public static IMessageLogEntry GetLatestMessageLogEntry(IDataPointValues values, IEnumerable<string> dataPointNames)
        {
            var entries = from x in dataPointNames
                select (value: values.GetStructure<BreakerMessage>(x), MessageLogEntry.GetEventType(x)) into x
                where x.value.IsValid()
                select new MessageLogEntry(x.Item2, x.value) into x
                orderby x
                select x;
            return entries.LastOrDefault();
        }

        public static string GetText(Core.ParameterSet.ParameterSet parameterSet, IMessageLogEntry entry, CultureInfo culture)
        {
            // A null entry falls back to EventId.Invalid instead of failing.
            var eventId = entry?.EventId ?? EventId.Invalid;
            var dropDown = EventIds.GetDropDownList(parameterSet, EventIds.GetEventType(eventId));
            // The reason is written in invariant culture so that it matches the list's values in
            // any culture; for example, reason 13 becomes "13".
            var value = EventIds.GetDeviceEventId(eventId).ToString(CultureInfo.InvariantCulture);
            return dropDown.GetTextByValue(value, culture);
        }
    }
}
