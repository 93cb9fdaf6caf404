/*
 * Serves as the base of all device events. Each subclass supplies a category, an id, a mnemonic,
 * its parameter sizes and the way a log entry becomes localized text. Where a subclass does not
 * override a member, the base yields placeholders: Unknown category, id 0xFFFF, an empty mnemonic,
 * "?" text and no details. Shared helpers choose the switched-on or switched-off text, format
 * breaker identifiers, and look up resource strings with the key as fallback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading.Tasks;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class Event
    {
        /// <summary>
        /// An instance of the base class itself, so it carries every placeholder value defined
        /// below.
        /// </summary>
        public static readonly Event Invalid = new Event();

        internal virtual EventCategory Category => EventCategory.Unknown;
        internal virtual EventId       Id       => EventId.FromUShort(0xFFFF);
        internal virtual string        Mnemonic => "";

        public static string GetTextBreakerSwitched(bool isOn, CultureInfo culture)
        {
            return isOn ? GetResource("EventBreakerSwitchedOn", culture) : GetResource("EventBreakerSwitchedOff", culture);
        }

        /// <summary>
        /// For example, BREAKER_SWITCHED gives BREAKER_SWITCHED_EVENTPARAM, while the base mnemonic
        /// gives just _EVENTPARAM.
        /// </summary>
        internal string GetDataPointMnemonic()
        {
            return Mnemonic + "_EVENTPARAM";
        }
        
        /// <summary>
        /// Subclasses return one size per parameter, in the same order as the escort values their
        /// GetTextAsync indexes.
        /// </summary>
        internal virtual int[] GetSizesOfParameter()
        {
            return new int[0];
        }

        internal virtual Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult("?");
        }

        internal virtual Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(
            MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult<IReadOnlyCollection<IMessageLogEntryDetail>>(Array.Empty<IMessageLogEntryDetail>());
        }

        protected string GetTextBreakerId(MessageLogEntry entry, int plantIdIndex, int locationIdIndex,
                                          string defaultMessage, string idMessage, CultureInfo culture)
        {
            // Both indices must fall inside the escort values. For example, with three values and
            // locationIdIndex 3, the default message is returned.
            if (entry.EscortValues.Count() > plantIdIndex && entry.EscortValues.Count() > locationIdIndex)
            {
                var plantId = entry.EscortValues[plantIdIndex].ToText().Trim();
                var locationId = entry.EscortValues[locationIdIndex].ToText().Trim();

                // Identifiers are trimmed, so blank values count as empty. The default text is
                // used only when both are empty; a single empty identifier is replaced by the
                // UnknownBreakerId text.
                if (plantId.IsNotNullOrEmpty() || locationId.IsNotNullOrEmpty())
                {
                    return string.Format(GetResource(idMessage,                                         culture),
                                         plantId.IsNotNullOrEmpty() ? plantId : GetResource("UnknownBreakerId", culture), 
                                         locationId.IsNotNullOrEmpty() ? locationId : GetResource("UnknownBreakerId", culture));
                }
            }

            return GetResource(defaultMessage, culture);
        }

        /// <summary>
        /// A missing resource falls back to its key, so a misspelled name shows as raw key text
        /// instead of null.
        /// </summary>
        protected static string GetResource(string name, CultureInfo culture) => Resource.ResourceManager.GetString(name, culture) ?? name;
    }
}
