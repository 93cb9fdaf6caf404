/*
 * Defines the failure and voltage-disturbance events and EventFactory, the registry from EventId
 * to one shared Event instance. The three voltage events share VoltageEvent.GetText, which decodes
 * fixed escort offsets. The factory's static constructor scans this assembly by reflection. It
 * creates every non-abstract type derived from Event through its parameterless constructor and
 * registers it under its Id. GetEvent and GetEvents only read that map afterwards. An unknown Id
 * resolves to Event.Invalid.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    /**
    * AUXILIARY_POWER_BREAKDOWN (Non Periodic)
    *
    * An event message is generated when the auxiliary power supply fails (entry).
    */
    internal class AuxiliaryPowerBreakdownEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.Failure; }
        }

        internal override EventId Id
        {
            get { return EventIds.AuxiliaryPowerBreakdown; }
        }

        public AuxiliaryPowerBreakdownEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "AuxPowerFault_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("AuxiliaryPowerBreakdownEvent", parameter.Culture));
        }
    }

    /**
    * VOLTAGE_DIP_SAG (Non Periodic)
    *
    * An event message is generated at Voltage Sag Start (entry).
    */
    internal class VoltageDipSagEvent : VoltageEvent
    {
        internal override EventCategory Category
        {
            get { return EventCategory.DisruptionsInNetwork; }
        }

        internal override EventId Id
        {
            get { return EventIds.VoltageDipSag; }
        }

        public VoltageDipSagEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "VoltageSag_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetText(parameter, "VoltageDipSagEvent"));
        }
    }

    /***
    * VOLTAGE_SWELL (Non Periodic)
    *
    * An event message is generated at Voltage Swell Start (entry).
    */
    internal class VoltageSwellEvent : VoltageEvent
    {
        internal override EventCategory Category
        {
            get { return EventCategory.DisruptionsInNetwork; }
        }

        internal override EventId Id
        {
            get { return EventIds.VoltageSwell; }
        }

        public VoltageSwellEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "VoltageSwell_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetText(parameter, "VoltageSwellEvent"));
        }
    }

    /***
    * VOLTAGE_INTERRUPT (Non Periodic)
    *
    * An event message is generated at Voltage Interrupt Start (entry).
    */
    internal class VoltageInterruptEvent : VoltageEvent
    {
        internal override EventCategory Category
        {
            get { return EventCategory.DisruptionsInNetwork; }
        }

        internal override EventId Id
        {
            get { return EventIds.VoltageInterrupt; }
        }

        public VoltageInterruptEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "VoltageInterruption_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetText(parameter, "VoltageInterruptEvent"));
        }
    }

    /// <summary>
    /// Holds the escort-value layout shared by the sag, swell and interrupt events.
    /// </summary>
    internal class VoltageEvent : Event
    {
        protected static string GetText(MessageLogEntryTextParameter parameter, string resourceName)
        {
            // The layout is a float amplitude at offset 0, a float half-period count at 4, a
            // 4-byte phase code at 8 and a float duration at 12. Unlike the other events here, no
            // Length guard comes before these reads.
            float amplitude = parameter.Entry.EscortValues.ToFloat(0);
            float halfperiodCount = parameter.Entry.EscortValues.ToFloat(4);
            // The raw unsigned value is cast through int to the MultiMeasureSignal enum.
            // GetMultiPhase turns it into text.
            MultiMeasureSignal phase = (MultiMeasureSignal)(int)parameter.Entry.EscortValues.ToUInt(8, 4);
            float duration = parameter.Entry.EscortValues.ToFloat(12);

            // The placeholder order differs from the read order. {0} is amplitude, {1} is
            // half-period count, {2} is duration and {3} is the phase text.
            return string.Format(GetResource(resourceName, parameter.Culture), 
                                    amplitude.ToString(parameter.Culture), 
                                    halfperiodCount.ToString(parameter.Culture), 
                                    duration.ToString(parameter.Culture), 
                                    GetMultiPhase(phase, parameter.Culture));
        }
    }

    /***
    * Static class to create the events.
    */
    public static class EventFactory
    {
        /// <summary>
        /// Maps each Id to one Event instance, which is reused for every lookup. The 64 is only the
        /// initial capacity.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<EventId, Event> _eventIds = new System.Collections.Generic.Dictionary<EventId, Event>(64);

        /// <summary>
        /// Runs once, before the first use of EventFactory. An exception here, such as a duplicate
        /// Id, makes the type unusable for the rest of the process.
        /// </summary>
        static EventFactory()
        {
            // Abstract types are excluded because Activator.CreateInstance cannot build them.
            foreach (var type in typeof(EventFactory).GetTypeInfo().Assembly.GetLoadableTypes().Where(x => !x.IsAbstract))
            {
                // Only types with Event among their base types are instantiated.
                if (type.GetBaseTypes().Contains(typeof(Event).GetTypeInfo()))
                {
                    // Every event class needs a public parameterless constructor, or this call
                    // throws.
                    var newEvent = (Event)Activator.CreateInstance(type.AsType(), null);
                    // Invalid ids are skipped here so that the single Event.Invalid instance can
                    // be added below. Two classes with the same valid Id would make Add throw.
                    if (newEvent.Id != EventIds.Invalid)
                    {
                        _eventIds.Add(newEvent.Id, newEvent);
                    }
                }
            }

            // Event.Invalid is registered explicitly, so GetEvents includes it and
            // GetEvent(EventIds.Invalid) returns it.
            _eventIds.Add(EventIds.Invalid, Event.Invalid);
        }

        /*
         * Returns the event registered for the given id.
         * @return the registered event, or the invalid event if the id is unknown.
         * @param eventId is the id of the event.
         */
        public static Event GetEvent(EventId eventId)
        {
            Event value;
            // An unknown eventId does not throw. It falls through to Event.Invalid.
            if (_eventIds.TryGetValue(eventId, out value))
            {
                return value;
            }

            return Event.Invalid;
        }

        public static System.Collections.Generic.IReadOnlyCollection<Event> GetEvents()
        {
            // Returns the dictionary's value collection, which includes the Invalid entry, through
            // the read-only interface.
            return _eventIds.Values;
        }
    }
}
