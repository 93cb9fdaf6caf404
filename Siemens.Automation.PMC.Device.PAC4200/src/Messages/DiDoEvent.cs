/*
 * Builds the text shared by digital input and output events. The entry's EventRegistration selects
 * a "coming" or "going" resource key. {0} is filled with an I/O identifier made from the two
 * instance-id bytes of the coming entry. For a going entry, the coming entry is fetched first
 * through the Resolver by ComingEventOid, and its bytes are used. The subclasses only supply the
 * two resource keys.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    internal abstract class DiDoEvent : Event
    {
        /// <summary>
        /// Any registration other than Coming is handled as going.
        /// </summary>
        protected static async Task<string> GetDiDoTextAsync(MessageLogEntryTextParameter parameter, string comingName, string goingName)
        {
            // If no coming entry can be found, the text shows this localized placeholder.
            string digitalInput = GetResource("UnknownValue", parameter.Culture);

            string name;
            if (parameter.Entry.EventRegistration == EventRegistration.Coming)
            {
                name = comingName;
                SetDigitalInput(parameter.Entry, ref digitalInput);
            }
            else
            {
                name = goingName;
                // The "as" cast gives null when the resolver returns null or an entry of another
                // type. In that case SetDigitalInput leaves the placeholder unchanged.
                MessageLogEntry comingEntry = await parameter.Resolver.GetEntryAsync(parameter.Entry.ComingEventOid).ConfigureAwait(false) as MessageLogEntry;
                SetDigitalInput(comingEntry, ref digitalInput);
            }

            return string.Format(GetResource(name, parameter.Culture), digitalInput);
        }

        /// <summary>
        /// The ref parameter lets the caller keep its placeholder when the entry is null. The value
        /// is overwritten only when an entry exists.
        /// </summary>
        private static void SetDigitalInput(MessageLogEntry comingEntry, ref string digitalInput)
        {
            if (comingEntry != null)
            {
                // The identifier is the two instance-id bytes joined by a dot. For example, bytes
                // 2 and 5 give "2.5".
                digitalInput = string.Format("{0}.{1}", comingEntry.InstanceIdByte0, comingEntry.InstanceIdByte1);
            }
        }
    }

    /**
    * STATUS_INDICATION_DI (Non Periodic)
    *
    * An event message is generated at entry via a digital input or at expiry of a device-internal digital input.
    */
    internal class StatusIndicationDIEvent : DiDoEvent
    {
        internal override EventCategory Category
        {
            get { return EventCategory.DisruptionsInNetwork; }
        }

        internal override EventId Id
        {
            get { return EventIds.StatusIndicationDI; }
        }

        public StatusIndicationDIEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "StatusDigitalInput_WarningLevel"; }
        }

        internal override async Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return await GetDiDoTextAsync(parameter, "StatusIndicationDIEvent_Coming", "StatusIndicationDIEvent_Going").ConfigureAwait(false);
        }
    }

    /**
    * DO_SWITCHING (Non Periodic)
    *
    * An event message is generated at entry.
    */
    internal class DOSwitchingEvent : DiDoEvent
    {
        internal override EventCategory Category
        {
            get { return EventCategory.DisruptionsInNetwork; }
        }

        internal override EventId Id
        {
            get { return EventIds.DOSwitching; }
        }

        public DOSwitchingEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "DigitalOutputOn_WarningLevel"; }
        }

        internal override async Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return await GetDiDoTextAsync(parameter, "DOSwitchingEvent_Coming", "DOSwitchingEvent_Going").ConfigureAwait(false);
        }
    }

    /**
    * IMPULSE_COUNTER_DO_OVERLOAD (Non Periodic)
    *
    * An event message is generated at entry (logical value on the digital output = 1).
    */
    internal class ImpulseCounterDOOverloadEvent : DiDoEvent
    {
        internal override EventCategory Category
        {
            get { return EventCategory.DisruptionsInNetwork; }
        }

        internal override EventId Id
        {
            get { return EventIds.ImpulseCounterDOOverload; }
        }

        public ImpulseCounterDOOverloadEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "PulseFault_WarningLevel"; }
        }

        internal override async Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return await GetDiDoTextAsync(parameter, "ImpulseCounterDOOverloadEvent_Coming", "ImpulseCounterDOOverloadEvent_Going").ConfigureAwait(false);
        }
    }
}
