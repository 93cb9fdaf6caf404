/*
 * Each device event type is a subclass of Event that supplies a category, an id, a mnemonic, the
 * sizes of its escort values, a localized text and optional detail rows. Texts come from resources
 * under a fixed key, and a missing resource falls back to the key itself. A detail builder first
 * checks that the entry's escort values total the sum of GetSizesOfParameter; otherwise it returns
 * the base's empty list. It then awaits a device type's parameter set, decodes each escort value
 * by index, and pairs it with a localized label and the text of that set's General item.
 */
using NodaTime;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.AfddEm;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    /// <summary>
    /// The defaults here are what Invalid exposes and what a subclass inherits for any member it
    /// does not override: Undefined category, id 65535, empty mnemonic, no parameters, the text "?"
    /// and no details.
    /// </summary>
    public class Event
    {
        public static readonly Event Invalid = new Event();
        internal virtual EventCategory Category => EventCategory.Undefined;
        internal virtual EventId Id => EventId.FromUShort(65535);
        internal virtual string Mnemonic => string.Empty;
        /// <summary>
        /// The data-point name is built from the mnemonic, so DEVICE_TIME_CHANGED gives
        /// DEVICE_TIME_CHANGED_EVENTPARAM; overriding Mnemonic changes this name as well.
        /// </summary>
        internal string GetDataPointMnemonic() => Mnemonic + "_EVENTPARAM";

        /// <summary>
        /// Lists the size of each escort value in the order the detail builders read them by index.
        /// Each override's GetDetailsAsync compares the entry's total size with the sum of this
        /// list, so the two must be changed together.
        /// </summary>
        internal virtual int[] GetSizesOfParameter() => new int[0];

        internal virtual Task<string> GetTextAsync(MessageLogEntryTextParameter parameter) => Task.FromResult("?");

        /// <summary>
        /// Every GetDetailsAsync override below falls back to this empty list when the escort
        /// values have an unexpected total size.
        /// </summary>
        internal virtual Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter) => Task.FromResult(Array.Empty<IMessageLogEntryDetail>() as IReadOnlyCollection<IMessageLogEntryDetail>);
        /// <summary>
        /// When the resource manager returns null for the culture, the key itself is shown, so a
        /// missing entry displays as, for example, Event_DHCP_NETWORK_FAULT instead of an empty
        /// text.
        /// </summary>
        protected static string GetResource(string name, CultureInfo culture) => Resource.ResourceManager.GetString(name, culture) ?? name;
    }

    /// <summary>
    /// Info event with a single escort value of size 4.
    /// </summary>
    public class DEVICE_TIME_CHANGED : Event
    {
        internal override EventCategory Category => EventCategory.Info;
        internal override EventId Id => EventIds.DEVICE_TIME_CHANGED;
        internal override string Mnemonic => "DEVICE_TIME_CHANGED";
        internal override int[] GetSizesOfParameter() => new[] { 4 };

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter) => Task.FromResult(GetResource("Event_DEVICE_TIME_CHANGED", parameter.Culture));

        internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            // 4 is the one size listed in GetSizesOfParameter; any other total yields no details
            // instead of indexing a value that is absent.
            if (parameter.Entry.EscortValues.GetSize() != 4)
            {
                return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
            }

            // Labels come from the PowerCenter1000 type's parameter set, whose General item
            // supplies the text passed with the row.
            var device1000 = await PowerCenter1000.TypeId.GetParameterSetAsync().ConfigureAwait(false);
            var general = device1000.PropertyTree.Get("General");
            // The value is read as unsigned seconds since the Unix epoch, so 3600 becomes the
            // instant one hour after it. Instant.ToString is called without parameter.Culture, so
            // this text is not localized.
            var oldValue = Instant.FromUnixTimeSeconds(parameter.Entry.EscortValues[0].ToUInt());

            return new List<IMessageLogEntryDetail>
            {
                new MessageLogEntryDetail(GetResource("Event_DEVICE_TIME_CHANGED_OldValue", parameter.Culture), oldValue.ToString(), general.GetText(parameter.Culture))
            };
        }
    }

    /// <summary>
    /// Info event with no escort values; it keeps the base's empty detail list.
    /// </summary>
    public class RESET_ENERGY_COUNTER : Event
    {
        internal override EventCategory Category => EventCategory.Info;
        internal override EventId Id => EventIds.RESET_ENERGY_COUNTER;
        internal override string Mnemonic => "RESET_ENERGY_COUNTER";
        internal override int[] GetSizesOfParameter() => new int[0];

        /// <summary>
        /// Uses the resource key of this event's own mnemonic.
        /// </summary>
        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter) => Task.FromResult(GetResource("Event_RESET_ENERGY_COUNTER", parameter.Culture));
    }

    /// <summary>
    /// Firmware event whose escort values have sizes 4, 2 and 4, which gives the total of 10 that
    /// GetDetailsAsync requires.
    /// </summary>
    public class FIRMWARE_UPDATE_STARTED_UNIT_ID : Event
    {
        internal override EventCategory Category => EventCategory.Firmware;
        internal override EventId Id => EventIds.FIRMWARE_UPDATE_STARTED_UNIT_ID;
        internal override string Mnemonic => "FIRMWARE_UPDATE_STARTED_UNIT_ID";
        internal override int[] GetSizesOfParameter() => new[] { 4, 2, 4 };

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter) => Task.FromResult(GetResource("Event_FIRMWARE_UPDATE_STARTED_UNIT_ID", parameter.Culture));

        internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            if (parameter.Entry.EscortValues.GetSize() != 10)
            {
                return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
            }

            var device1000 = await PowerCenter1000.TypeId.GetParameterSetAsync().ConfigureAwait(false);
            var general = device1000.PropertyTree.Get("General");

            // Indexes follow the order of GetSizesOfParameter: values 0 and 2 become version text,
            // and value 1 becomes an unsigned 16-bit counter.
            var version = parameter.Entry.EscortValues[0].ToVersionString();
            var rev = parameter.Entry.EscortValues[1].ToUShort();
            var fVersion = parameter.Entry.EscortValues[2].ToVersionString();

            // Three rows are built in a fixed order: software version, revision counter and
            // firmware image version.
            return new List<IMessageLogEntryDetail>
            {
                new MessageLogEntryDetail(GetResource("Event_FIRMWARE_UPDATE_STARTED_UNIT_ID_SoftwareVersion", parameter.Culture), version, general.GetText(parameter.Culture)),
                new MessageLogEntryDetail(GetResource("Event_FIRMWARE_UPDATE_STARTED_UNIT_ID_RevisionCounter", parameter.Culture), rev, general.GetText(parameter.Culture)),
                new MessageLogEntryDetail(GetResource("Event_FIRMWARE_UPDATE_STARTED_UNIT_ID_FirmwareImageVersion", parameter.Culture), fVersion, general.GetText(parameter.Culture))
            };
        }
    }

    /// <summary>
    /// Same escort layout (4, 2, 4, total 10) and the same three detail rows as
    /// FIRMWARE_UPDATE_STARTED_UNIT_ID; it differs in its id, mnemonic and text key.
    /// </summary>
    public class FIRMWARE_UPDATE_ABORTED_UNIT_ID : Event
    {
        internal override EventCategory Category => EventCategory.Firmware;
        internal override EventId Id => EventIds.FIRMWARE_UPDATE_ABORTED_UNIT_ID;
        internal override string Mnemonic => "FIRMWARE_UPDATE_ABORTED_UNIT_ID";
        internal override int[] GetSizesOfParameter() => new[] { 4, 2, 4 };

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter) => Task.FromResult(GetResource("Event_FIRMWARE_UPDATE_ABORTED_UNIT_ID", parameter.Culture));

        internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            if (parameter.Entry.EscortValues.GetSize() != 10)
            {
                return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
            }

            var device1000 = await PowerCenter1000.TypeId.GetParameterSetAsync().ConfigureAwait(false);
            var general = device1000.PropertyTree.Get<IParameterSetItem>("General");

            var version = parameter.Entry.EscortValues[0].ToVersionString();
            var rev = parameter.Entry.EscortValues[1].ToUShort();
            var fVersion = parameter.Entry.EscortValues[2].ToVersionString();

            return new List<IMessageLogEntryDetail>
            {
                new MessageLogEntryDetail(GetResource("Event_FIRMWARE_UPDATE_STARTED_UNIT_ID_SoftwareVersion", parameter.Culture), version, general.GetText(parameter.Culture)),
                new MessageLogEntryDetail(GetResource("Event_FIRMWARE_UPDATE_STARTED_UNIT_ID_RevisionCounter", parameter.Culture), rev, general.GetText(parameter.Culture)),
                new MessageLogEntryDetail(GetResource("Event_FIRMWARE_UPDATE_STARTED_UNIT_ID_FirmwareImageVersion", parameter.Culture), fVersion, general.GetText(parameter.Culture))
            };
        }
    }

    /// <summary>
    /// Sizes 4 and 2 sum to the 6 checked below. With no third value, only the version and counter
    /// rows are built.
    /// </summary>
    public class FIRMWARE_UPDATE_COMPLETED_UNIT_ID : Event
    {
        internal override EventCategory Category => EventCategory.Firmware;
        internal override EventId Id => EventIds.FIRMWARE_UPDATE_COMPLETED_UNIT_ID;
        internal override string Mnemonic => "FIRMWARE_UPDATE_COMPLETED_UNIT_ID";
        internal override int[] GetSizesOfParameter() => new[] { 4, 2 };

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter) => Task.FromResult(GetResource("Event_FIRMWARE_UPDATE_COMPLETED_UNIT_ID", parameter.Culture));

        internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            // A mismatch here also covers an entry that carries the 10-size layout of the started
            // event.
            if (parameter.Entry.EscortValues.GetSize() != 6)
            {
                return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
            }

            var device1000 = await PowerCenter1000.TypeId.GetParameterSetAsync().ConfigureAwait(false);
            var general = device1000.PropertyTree.Get<IParameterSetItem>("General");

            var version = parameter.Entry.EscortValues[0].ToVersionString();
            var rev = parameter.Entry.EscortValues[1].ToUShort();

            return new List<IMessageLogEntryDetail>
            {
                new MessageLogEntryDetail(GetResource("Event_FIRMWARE_UPDATE_STARTED_UNIT_ID_SoftwareVersion", parameter.Culture), version, general.GetText(parameter.Culture)),
                new MessageLogEntryDetail(GetResource("Event_FIRMWARE_UPDATE_STARTED_UNIT_ID_RevisionCounter", parameter.Culture), rev, general.GetText(parameter.Culture))
            };
        }
    }

    /// <summary>
    /// Info event with no escort values and no detail override.
    /// </summary>
    public class DHCP_NETWORK_FAULT : Event
    {
        internal override EventCategory Category => EventCategory.Info;
        internal override EventId Id => EventIds.DHCP_NETWORK_FAULT;
        internal override string Mnemonic => "DHCP_NETWORK_FAULT";
        internal override int[] GetSizesOfParameter() => new int[0];

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter) => Task.FromResult(GetResource("Event_DHCP_NETWORK_FAULT", parameter.Culture));
    }

    /// <summary>
    /// Two escort values of size 8 (total 16), decoded as double: the measured loaded operating
    /// hours, then their threshold.
    /// </summary>
    public class LIMIT_VIOLATION_OPERATING_HOURS_LOADED_UPPER_THRESHOLD : Event
    {
        internal override EventCategory Category => EventCategory.Info;
        internal override EventId Id => EventIds.LIMIT_VIOLATION_OPERATING_HOURS_LOADED_UPPER_THRESHOLD;
        internal override string Mnemonic => "LIMIT_VIOLATION_OPERATING_HOURS_LOADED_UPPER_THRESHOLD";
        internal override int[] GetSizesOfParameter() => new[] { 8, 8 };

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter) => Task.FromResult(GetResource("Event_LIMIT_VIOLATION_OPERATING_HOURS_LOADED_UPPER_THRESHOLD", parameter.Culture));

        internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            if (parameter.Entry.EscortValues.GetSize() != 16)
            {
                return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
            }

            // Labels come from the AfddEm type's parameter set, not PowerCenter1000's: the
            // measured value's label from its channel tree and the threshold's label from its
            // property tree.
            var breaker = await AfddEm.AfddEm.TypeId.GetParameterSetAsync().ConfigureAwait(false);

            var general = breaker.PropertyTree.Get<IParameterSetItem>("General");

            var value = parameter.Entry.EscortValues[0].ToDouble();
            var threshold = parameter.Entry.EscortValues[1].ToDouble();

            var details = new List<IMessageLogEntryDetail>();

            var oh = breaker.ChannelTree.Get<IParameterSetItem>("OPERATING_HOURS_LOADED");
            // Casting the double to ulong drops the fraction, so 1234.9 is shown as 1234; the
            // threshold row is converted the same way.
            details.Add(new MessageLogEntryDetail(oh.GetText(parameter.Culture), (ulong)value, general.GetText(parameter.Culture)));

            var ohThreshold = breaker.PropertyTree.Get<IParameterSetItem>("CONF_OPERATING_HOURS_LOADED_THRESHOLD");
            details.Add(new MessageLogEntryDetail(ohThreshold.GetText(parameter.Culture), (ulong)threshold, general.GetText(parameter.Culture)));

            return details;
        }
    }

    /// <summary>
    /// Same layout and steps as the loaded-hours event, but it reads the OPERATING_HOURS channel
    /// and the CONF_OPERATING_HOURS_THRESHOLD property.
    /// </summary>
    public class LIMIT_VIOLATION_OPERATING_HOURS_UPPER_THRESHOLD : Event
    {
        internal override EventCategory Category => EventCategory.Info;
        internal override EventId Id => EventIds.LIMIT_VIOLATION_OPERATING_HOURS_UPPER_THRESHOLD;
        internal override string Mnemonic => "LIMIT_VIOLATION_OPERATING_HOURS_UPPER_THRESHOLD";
        internal override int[] GetSizesOfParameter() => new[] { 8, 8 };

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter) => Task.FromResult(GetResource("Event_LIMIT_VIOLATION_OPERATING_HOURS_UPPER_THRESHOLD", parameter.Culture));

        internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            // 16 is the sum of the two sizes of 8 in GetSizesOfParameter.
            if (parameter.Entry.EscortValues.GetSize() != 16)
            {
                return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
            }

            var breaker = await AfddEm.AfddEm.TypeId.GetParameterSetAsync().ConfigureAwait(false);

            var general = breaker.PropertyTree.Get("General");

            var value = parameter.Entry.EscortValues[0].ToDouble();
            var threshold = parameter.Entry.EscortValues[1].ToDouble();

            var details = new List<IMessageLogEntryDetail>();

            var oh = breaker.ChannelTree.Get("OPERATING_HOURS");
            // As in the loaded-hours event, the cast to ulong truncates, so 87.5 is shown as 87.
            details.Add(new MessageLogEntryDetail(oh.GetText(parameter.Culture), (ulong)value, general.GetText(parameter.Culture)));

            var ohThreshold = breaker.PropertyTree.Get("CONF_OPERATING_HOURS_THRESHOLD");
            details.Add(new MessageLogEntryDetail(ohThreshold.GetText(parameter.Culture), (ulong)threshold, general.GetText(parameter.Culture)));

            return details;
        }
    }

    /// <summary>
    /// Cycle-count event with two escort values of size 4 (total 8), decoded as float rather than
    /// double.
    /// </summary>
    public class LIMIT_VIOLATION_MECH_OPERATING_CYCLES_UPPER_THRESHOLD : Event
    {
        internal override EventCategory Category => EventCategory.Info;
        internal override EventId Id => EventIds.LIMIT_VIOLATION_MECH_OPERATING_CYCLES_UPPER_THRESHOLD;
        internal override string Mnemonic => "LIMIT_VIOLATION_MECH_OPERATING_CYCLES_UPPER_THRESHOLD";
        internal override int[] GetSizesOfParameter() => new[] { 4, 4 };

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter) => Task.FromResult(GetResource("Event_LIMIT_VIOLATION_MECH_OPERATING_CYCLES_UPPER_THRESHOLD", parameter.Culture));

        internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            if (parameter.Entry.EscortValues.GetSize() != 8)
            {
                return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
            }

            var breaker = await AfddEm.AfddEm.TypeId.GetParameterSetAsync().ConfigureAwait(false);

            var general = breaker.PropertyTree.Get<IParameterSetItem>("General");

            var value = parameter.Entry.EscortValues[0].ToFloat();
            var threshold = parameter.Entry.EscortValues[1].ToFloat();

            var details = new List<IMessageLogEntryDetail>();

            var cnt = breaker.ChannelTree.Get<IParameterSetItem>("CNT_MECH_OPERATING_CYCLES");
            // Casting the float to uint truncates, so 499.6 becomes 499; the threshold row is
            // converted the same way.
            details.Add(new MessageLogEntryDetail(cnt.GetText(parameter.Culture), (uint)value, general.GetText(parameter.Culture)));

            var cntThreshold = breaker.PropertyTree.Get<IParameterSetItem>("CONF_CNT_MECH_OPERATING_CYCLES_THRESHOLD");
            // The threshold label is read from the property tree, while the counter label on the
            // row above comes from the channel tree.
            details.Add(new MessageLogEntryDetail(cntThreshold.GetText(parameter.Culture), (uint)threshold, general.GetText(parameter.Culture)));

            return details;
        }
    }
}
