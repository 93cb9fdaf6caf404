/*
 * Defines the operating-instruction events of the message log. Each class pairs a fixed EventId,
 * the OperatingInstructions category and a warning-level property name with a GetTextAsync that
 * turns a log entry into localized text. Most classes pass a resource key to the base helper
 * GetTextWithInterfaceSource. The others first read escort values from the entry, but only when
 * its Length reaches a minimum; otherwise they use an unknown-value placeholder or a different
 * resource key. PopupReceiptEvent also resolves a second log entry through the parameter's
 * Resolver. Every class has a parameterless constructor, which EventFactory in FailureEvent.cs
 * uses to build one shared instance per Id.
 */
using System;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    /// <summary>
    /// Renders the date and time that the device clock was set to, shown in the caller's time zone
    /// and culture, followed by the interface the change came through.
    /// </summary>
    internal class DeviceTimeChangedEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.DeviceTimeChanged; }
        }

        public DeviceTimeChangedEvent() { }

        /// <summary>
        /// Returns a fixed property name, not a resource key. The name is not unique:
        /// ResetOfDayCounterEvent and ResetOfAllEnergyCounterEvent both return
        /// "EnergyCounterReset_WarningLevel".
        /// </summary>
        public override string WarningLevelPropertyName
        {
            get { return "TimeSet_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            string resourceName = "DeviceTimeChangedEvent";
            // The fallback comes straight from Resource.UnknownValue. It is not looked up with
            // parameter.Culture, unlike the GetResource("UnknownValue", ...) calls in the other
            // classes.
            string value = Resource.UnknownValue;

            // The timestamp is decoded only when Length is at least 4. A shorter entry keeps the
            // placeholder but still gets its interface source.
            if (parameter.Entry.Length >= 4)
            {
                // Reads escort offset 0 in the extended date-time layout and yields a UTC Instant,
                // so no time zone has been applied yet.
                Instant setDateTime = parameter.Entry.EscortValues.ToDateTimeUtc(DateTimeFormat.DateTimeExtended, 0);
                // The UTC instant is converted to parameter.TimeZone only here, for display. The
                // stored value stays in UTC.
                value = setDateTime.ToDisplayValue(parameter.TimeZone, parameter.Culture);
            }

            // Finds the interface source from the entry's InstanceId. It is computed whether or
            // not the timestamp could be decoded.
            string interfaceSource = GetInterfaceSource(parameter.Entry.InstanceId, parameter.Culture);

            // In the resource format, {0} is the set time or the placeholder and {1} is the
            // interface source.
            return Task.FromResult(string.Format(GetResource(resourceName, parameter.Culture), value, interfaceSource));
        }
    }

    /// <summary>
    /// Has no escort values to decode. Its text is the resource plus the interface source.
    /// </summary>
    internal class ResetToFactorySettingsEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.ResetToFactorySettings; }
        }

        public ResetToFactorySettingsEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "FactorySetting_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetTextWithInterfaceSource(parameter, "ResetToFactorySettingsEvent"));
        }
    }

    /*
    * DEVICE_CONFIGURATION_OF_ESSENTIAL_PARAMETERS (Non Periodic)
    *
    * An event message is generated when an essential parameter of the device configuration has changed (entry). 
    */
    internal class DeviceConfigurationOfEssentialParametersEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.DeviceConfigurationOfEssentialParameters; }
        }

        public DeviceConfigurationOfEssentialParametersEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "BasicSettingsChanged_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetTextWithInterfaceSource(parameter, "DeviceConfigurationOfEssentialParametersEvent"));
        }
    }

    /*
    * DEVICE_CONFIGURATION_OF_THE_OTHER_PARAMETERS (Non Periodic)
    *
    * An event message is generated when configuration parameter of the device has changed (entry).
    */
    internal class DeviceConfigurationOfOtherParametersEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.DeviceConfigurationOfOtherParameters; }
        }

        public DeviceConfigurationOfOtherParametersEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "SettingsChanged_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetTextWithInterfaceSource(parameter, "DeviceConfigurationOfOtherParametersEvent"));
        }
    }

    /**
    * RESET_OF_COMMUNICATION_PARAMETERS (Non Periodic)
    *
    * An event message is generated when resetting of the communication parameters of the device with a PMC device is performed (entry).
    */
    internal class ResetOfCommunicationParametersEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.ResetOfCommunicationParameters; }
        }

        public ResetOfCommunicationParametersEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "ComSettingsChanged_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetTextWithInterfaceSource(parameter, "ResetOfCommunicationParametersEvent"));
        }
    }

    /*
    * RESET_OF_ALL_EXTREMAL_VALUES (Non Periodic)
    *
    * An event message is generated at entry.
    */
    internal class ResetOfAllExtremalValuesEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.ResetOfAllExtremalValues; }
        }

        public ResetOfAllExtremalValuesEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "ExtremValuesReset_WarningLevel"; }
        }

        /// <summary>
        /// Picks one of three resource keys from a code in the escort values. The text itself comes
        /// from GetTextWithInterfaceSource in every case.
        /// </summary>
        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // This starts as the default key. It stays in use when the entry is shorter than 2 or
            // the code is not recognised.
            string resourceName = "ResetOfAllExtremalValuesEvent_Unknown";
            if (parameter.Entry.Length >= 2)
            {
                // The ushort at escort offset 0 selects the key. For example, 0 gives
                // "ResetOfAllExtremalValuesEvent_Minimum", 1 gives "..._Maximum", and 7 falls to
                // default, leaving "..._Unknown".
                switch (parameter.Entry.EscortValues.ToUShort(0))
                {
                    case 0:
                        resourceName = "ResetOfAllExtremalValuesEvent_Minimum";
                        break;

                    case 1:
                        resourceName = "ResetOfAllExtremalValuesEvent_Maximum";
                        break;

                    default:
                        break;
                }
            }

            return Task.FromResult(GetTextWithInterfaceSource(parameter, resourceName));
        }
    }

    /**
    * SETTINGS_OF_WORKING_HOUR_METER (Non Periodic)
    *
    * An event message is generated when the number of operating hours is set (entry).
    */
    internal class SettingOfWorkingHourMeterEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.SettingOfWorkingHourMeter; }
        }

        public SettingOfWorkingHourMeterEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "WorkHourCounterReset_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            string resourceName = "SettingOfWorkingHourMeterEvent";
            // This fallback is localized with parameter.Culture. It is used when the entry is
            // shorter than 4.
            string value = GetResource("UnknownValue", parameter.Culture);
            if (parameter.Entry.Length >= 4)
            {
                // Reads a 4-byte unsigned integer from escort offset 0 as the operating-hours
                // value and formats it as a whole number with the caller's culture.
                value = parameter.Entry.EscortValues.ToUInt(0, 4).ToString(parameter.Culture);
            }

            string interfaceSource = GetInterfaceSource(parameter.Entry.InstanceId, parameter.Culture);

            // In the resource format, {0} is the hour count or the placeholder and {1} is the
            // interface source.
            return Task.FromResult(string.Format(GetResource(resourceName, parameter.Culture), value, interfaceSource));
        }
    }

    /**
    * RESET_OF_DAY_COUNTER (Non Periodic)
    *
    * An event message is generated when a day energy counter is reset (entry).
    */
    internal class ResetOfDayCounterEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.ResetOfDayCounter; }
        }

        public ResetOfDayCounterEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "EnergyCounterReset_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetTextWithInterfaceSource(parameter, "ResetOfDayCounterEvent"));
        }
    }

    /**
    * RESET_OF_EVENT_MEMORY (Non Periodic)
    *
    * An event message is generated when event memory is reset (entry).
    */
    internal class ResetOfEventMemoryEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.ResetOfEventMemory; }
        }

        public ResetOfEventMemoryEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "RecordingDeleted_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetTextWithInterfaceSource(parameter, "ResetOfEventMemoryEvent"));
        }
    }

    /**
    * RESET_OF_LOAD_PROFILE_MEMORY (Non Periodic)
    *
    * An event message is generated when the load profile memory is reset (entry).
    */
    internal class ResetOfLoadProfileMemoryEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.ResetOfLoadProfileMemory; }
        }

        public ResetOfLoadProfileMemoryEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "LoadProfileDeleted_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetTextWithInterfaceSource(parameter, "ResetOfLoadProfileMemoryEvent"));
        }
    }

    /**
    * RESET_OF_ALL_ENERGY_COUNTERS (Non Periodic)
    *
    * An event message is generated when an energy counter is reset (entry).
    */
    internal class ResetOfAllEnergyCounterEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.ResetOfAllEnergyCounter; }
        }

        public ResetOfAllEnergyCounterEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "EnergyCounterReset_WarningLevel"; }
        }

        /// <summary>
        /// Chooses between two texts. The counter number is shown only when the entry holds at
        /// least 2 for the ushort at offset 0.
        /// </summary>
        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            if (parameter.Entry.Length >= 2)
            {
                string resourceName = "ResetOfAllEnergyCounterEvent_WithCounter";
                // A counter value of 0 is still shown here as "0" with the WithCounter text.
                // ResetOfUniversalCounterEvent handles 0 differently.
                string value = parameter.Entry.EscortValues.ToUShort(0).ToString(parameter.Culture);
                string interfaceSource = GetInterfaceSource(parameter.Entry.InstanceId, parameter.Culture);

                return Task.FromResult(string.Format(GetResource(resourceName, parameter.Culture), value, interfaceSource));
            }

            // An entry shorter than 2 falls back to the text without a counter number.
            return Task.FromResult(GetTextWithInterfaceSource(parameter, "ResetOfAllEnergyCounterEvent_WithoutCounter"));
        }
    }

    /**
    * RESET_OF_UNIVERSAL_COUNTER (Non Periodic)
    *
    * An event message is generated at entry.
    */
    internal class ResetOfUniversalCounterEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.ResetOfUniversalCounter; }
        }

        public ResetOfUniversalCounterEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "UniversalCounterReset_WarningLevel"; }
        }

        /// <summary>
        /// Shows the counter number only when one is present and non-zero. For example, an escort
        /// value of 3 gives the WithCounter text with "3", while 0 or a short entry gives the
        /// WithoutCounter text.
        /// </summary>
        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            if (parameter.Entry.Length >= 2)
            {
                ushort value = parameter.Entry.EscortValues.ToUShort(0);
                // Zero is treated like a missing value, so it reaches the WithoutCounter fallback
                // below.
                if (value > 0)
                {
                    string resourceName = "ResetOfUniversalCounterEvent_WithCounter";
                    string interfaceSource = GetInterfaceSource(parameter.Entry.InstanceId, parameter.Culture);

                    return Task.FromResult(string.Format(GetResource(resourceName, parameter.Culture), value.ToString(parameter.Culture), interfaceSource));
                }
            }

            return Task.FromResult(GetTextWithInterfaceSource(parameter, "ResetOfUniversalCounterEvent_WithoutCounter"));
        }
    }

    /**
    * PASSWORD_PROTECTION_ACTIVATED (Non Periodic)
    *
    * An event message is generated when password protection was activated (Entry).
    */
    internal class PasswordProtectionActivatedEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.PasswordProtectionActivated; }
        }

        public PasswordProtectionActivatedEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "PasswordProtectionOn_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetTextWithInterfaceSource(parameter, "PasswordProtectionActivatedEvent"));
        }
    }

    /**
    * PASSWORD_SET (Non Periodic)
    *
    * An event message is generated if the password for password protection has been set (entry).
    */
    internal class PasswordSetEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.PasswordSet; }
        }

        public PasswordSetEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "PasswordSet_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetTextWithInterfaceSource(parameter, "PasswordSetEvent"));
        }
    }

    /*
    * FIRMWARE_UPDATE (Non Periodic)
    *
    * An event message is generated after completion of a firmware update (entry).
    */
    internal class FirmwareUpdateEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.FirmwareUpdate; }
        }

        public FirmwareUpdateEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "FirmwareUpdate_WarningLevel"; }
        }

        /// <summary>
        /// Formats the firmware version. This text has only {0} and, unlike most events here, no
        /// interface source.
        /// </summary>
        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            string resourceName = "FirmwareUpdateEvent";
            // The placeholder is kept when the entry is shorter than 4.
            string version = GetResource("UnknownValue", parameter.Culture);
            if (parameter.Entry.Length >= 4)
            {
                // Decodes a device version from escort offset 0. Its ToString takes no culture, so
                // the version text is the same in every language.
                version = parameter.Entry.EscortValues.ToDeviceVersion(0).ToString();
            }
            return Task.FromResult(string.Format(GetResource(resourceName, parameter.Culture), version));
        }
    }

    /***
    * POPUP_RECEIPT (Non Periodic)
    *
    * Event message when reported by property onto a table line - the reference to its source event in
    * the property "PopupReceiptEventReference".
    */
    internal class PopupReceiptEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.PopupReceipt; }
        }

        public PopupReceiptEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "PopupReceipt_WarningLevel"; }
        }

        /// <summary>
        /// This is async because the receipt may refer to another log entry, which has to be
        /// fetched and rendered before this text can be built.
        /// </summary>
        internal override async Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // The placeholder is used only when the entry is shorter than 4. Every other path
            // replaces it.
            string eventText = GetResource("UnknownValue", parameter.Culture);
            if (parameter.Entry.Length >= 4)
            {
                // The 4-byte unsigned integer at escort offset 0 is the object id of the entry
                // that this receipt acknowledges.
                EventOid referencedOid = EventOid.FromUInt(parameter.Entry.EscortValues.ToUInt(0, 4));
                // Resolves the referenced entry. ConfigureAwait(false) means the code after the
                // await does not return to the caller's synchronization context.
                IMessageLogEntry referencedEntry = await parameter.Resolver.GetEntryAsync(referencedOid).ConfigureAwait(false);
                if (referencedEntry != null)
                {
                    // The referenced entry renders its own text through the same resolver. If that
                    // entry is itself a receipt, this recurses.
                    eventText = await referencedEntry.GetTextAsync(parameter.Resolver).ConfigureAwait(false);
                    // For a found entry, {0} is the referenced object id and {1} is that entry's
                    // text.
                    return string.Format(GetResource("PopupReceiptEvent_WithReference", parameter.Culture), referencedOid.ToString(), eventText);
                }

                // If the referenced entry cannot be resolved, only its object id is shown, using
                // the plain PopupReceiptEvent text.
                eventText = referencedOid.ToString();
            }

            return string.Format(GetResource("PopupReceiptEvent", parameter.Culture), eventText);
        }
    }

    /*
    * BATTERY_CHANGE (Non Periodic)
    *
    * An event message is generated when the battery for data storage is replaced (entry).
    */
    internal class BatteryChangeEvent : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.OperatingInstructions; }
        }

        internal override EventId Id
        {
            get { return EventIds.BatteryChange; }
        }

        public BatteryChangeEvent() { }

        public override string WarningLevelPropertyName
        {
            get { return "BatteryChange_WarningLevel"; }
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // Uses a plain resource with no format arguments. No escort values are read and no
            // interface source is added.
            return Task.FromResult(GetResource("BatteryChangeEvent", parameter.Culture));
        }
    }
}
