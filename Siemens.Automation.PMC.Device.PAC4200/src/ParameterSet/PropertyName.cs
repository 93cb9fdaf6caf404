/*
 * String keys for PAC4200 device properties, grouped by device identity, Ethernet, the two module
 * slots, event settings and archive aggregation. Each value equals its constant's name, so the
 * literal and the constant are interchangeable. The slot 1 and slot 2 groups match member for
 * member and differ only in the Slot1_ or Slot2_ prefix, so a key added to one slot needs its twin
 * in the other to keep them aligned.
 */
namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    public static class PropertyName
    {
        public const string Firmware = "Firmware";
        public const string Variant = "Variant";
        /// <summary>
        /// One key per slot for the plugged module, and the Slot1_ and Slot2_ groups below carry
        /// that slot's settings.
        /// </summary>
        public const string Slot1_PluggedModule = "Slot1_PluggedModule";
        public const string Slot2_PluggedModule = "Slot2_PluggedModule";

        //device
        public const string PlantIdentifier = "PlantIdentifier";
        public const string LocationIdentifier = "LocationIdentifier";

        //ethernet
        public const string IM0Data = "IM0Data";
        /// <summary>
        /// The device-level Ethernet keys have no slot prefix, unlike the PROFINET keys of the
        /// modules.
        /// </summary>
        public const string SubnetMask = "SubnetMask";
        public const string Gateway = "Gateway";
        public const string MACAddress = "MACAddress";

        //module 1
        public const string Slot1_PROFINET_MACAddress_1 = "Slot1_PROFINET_MACAddress_1";
        /// <summary>
        /// The slot 1 PROFINET keys hold a MAC address, subnet and gateway, and the slot 2 group
        /// repeats them.
        /// </summary>
        public const string Slot1_PROFINET_Subnet = "Slot1_PROFINET_Subnet";
        public const string Slot1_PROFINET_Gateway = "Slot1_PROFINET_Gateway";

        /// <summary>
        /// The slot 1 RS485 settings are baud rate and protocol, and slot 2 has the same pair under
        /// its own prefix.
        /// </summary>
        public const string Slot1_PacRS485_BaudRate = "Slot1_PacRS485_BaudRate";
        public const string Slot1_PacRS485_Protocol = "Slot1_PacRS485_Protocol";

        public const string Slot1_NConductorData = "Slot1_NConductorData";
        /// <summary>
        /// The adc2 and adc3 mode keys match the NConductor_adc2Mode and NConductor_adc3Mode enums
        /// by name.
        /// </summary>
        public const string Slot1_NCONDUCTOR_adc2Mode = "Slot1_NCONDUCTOR_adc2Mode";
        public const string Slot1_NCONDUCTOR_adc3Mode = "Slot1_NCONDUCTOR_adc3Mode";

        /// <summary>
        /// Module info is the last key in each slot group.
        /// </summary>
        public const string Slot1_ModuleInfo = "Slot1_ModuleInfo";

        //module 2
        public const string Slot2_PROFINET_MACAddress_1 = "Slot2_PROFINET_MACAddress_1";
        public const string Slot2_PROFINET_Subnet = "Slot2_PROFINET_Subnet";
        public const string Slot2_PROFINET_Gateway = "Slot2_PROFINET_Gateway";

        public const string Slot2_PacRS485_BaudRate = "Slot2_PacRS485_BaudRate";
        public const string Slot2_PacRS485_Protocol = "Slot2_PacRS485_Protocol";

        public const string Slot2_NConductorData = "Slot2_NConductorData";
        public const string Slot2_NCONDUCTOR_adc2Mode = "Slot2_NCONDUCTOR_adc2Mode";
        public const string Slot2_NCONDUCTOR_adc3Mode = "Slot2_NCONDUCTOR_adc3Mode";

        public const string Slot2_ModuleInfo = "Slot2_ModuleInfo";

        //Event
        public const string ConnectionType = "ConnectionType";
        public const string Events = "Events";

        /// <summary>
        /// Each key from here to FactorySetting_WarningLevel ends in _WarningLevel, except
        /// TariffSwitch_Number.
        /// </summary>
        public const string DeviceStart_WarningLevel = "DeviceStart_WarningLevel";
        public const string DeviceFault_WarningLevel = "DeviceFault_WarningLevel";
        public const string NetworkFault_WarningLevel = "NetworkFault_WarningLevel";
        public const string UpdateFault_WarningLevel = "UpdateFault_WarningLevel";
        public const string ClockSet_WarningLevel = "ClockSet_WarningLevel";
        public const string SyncFault_WarningLevel = "SyncFault_WarningLevel";
        public const string AuxPowerFault_WarningLevel = "AuxPowerFault_WarningLevel";
        public const string VoltageInterrupt_WarningLevel = "VoltageInterrupt_WarningLevel";
        public const string CurrentOverload_WarningLevel = "CurrentOverload_WarningLevel";
        public const string LimitOverrun_WarningLevel = "LimitOverrun_WarningLevel";
        public const string LimitUnderflow_WarningLevel = "LimitUnderflow_WarningLevel";
        public const string LogicOutput_WarningLevel = "LogicOutput_WarningLevel";

        /// <summary>
        /// TariffSwitch_Number is the only key in the event block that is not a warning level.
        /// </summary>
        public const string TariffSwitch_Number = "TariffSwitch_Number";
        public const string TariffSwitch_WarningLevel = "TariffSwitch_WarningLevel";

        public const string StatusDigitalInput_WarningLevel = "StatusDigitalInput_WarningLevel";
        public const string DigitalOutputOn_WarningLevel = "DigitalOutputOn_WarningLevel";
        public const string PulseFault_WarningLevel = "PulseFault_WarningLevel";
        public const string VoltageSag_WarningLevel = "VoltageSag_WarningLevel";
        public const string VoltageSwell_WarningLevel = "VoltageSwell_WarningLevel";
        public const string VoltageInterruption_WarningLevel = "VoltageInterruption_WarningLevel";
        public const string BasicSettingsChanged_WarningLevel = "BasicSettingsChanged_WarningLevel";
        public const string SettingsChanged_WarningLevel = "SettingsChanged_WarningLevel";
        public const string ComSettingsChanged_WarningLevel = "ComSettingsChanged_WarningLevel";
        public const string ExtremValuesReset_WarningLevel = "ExtremValuesReset_WarningLevel";
        public const string WorkHourCounterReset_WarningLevel = "WorkHourCounterReset_WarningLevel";
        public const string RecordingDeleted_WarningLevel = "RecordingDeleted_WarningLevel";

        /// <summary>
        /// The reset and deletion keys here continue the same per-event warning-level pattern.
        /// </summary>
        public const string LoadProfileDeleted_WarningLevel = "LoadProfileDeleted_WarningLevel";
        public const string EnergyCounterReset_WarningLevel = "EnergyCounterReset_WarningLevel";
        public const string UniversalCounterReset_WarningLevel = "UniversalCounterReset_WarningLevel";
        public const string PasswordProtectionOn_WarningLevel = "PasswordProtectionOn_WarningLevel";
        public const string PasswordSet_WarningLevel = "PasswordSet_WarningLevel";
        public const string FirmwareUpdate_WarningLevel = "FirmwareUpdate_WarningLevel";
        public const string PopupReceipt_WarningLevel = "PopupReceipt_WarningLevel";
        public const string BatteryChange_WarningLevel = "BatteryChange_WarningLevel";
        public const string TimeSet_WarningLevel = "TimeSet_WarningLevel";
        public const string FactorySetting_WarningLevel = "FactorySetting_WarningLevel";

        //Archive
        public const string AggregationStage1Periodlength = "AggregationStage1Periodlength";
        /// <summary>
        /// Passed, together with stage 1, as the first two names to the ArchiveDataProvider base
        /// constructor.
        /// </summary>
        public const string AggregationStage2Periodlength = "AggregationStage2Periodlength";
    }
}
