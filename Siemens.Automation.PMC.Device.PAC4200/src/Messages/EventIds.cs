/*
 * Gives names to the 16-bit event codes that MessageLogEntry reads from bytes 8 and 9 of each raw
 * log record. Each name is a static field built once through EventId.FromUShort from a fixed
 * number. Callers compare a decoded EventId against these fields instead of bare numbers. The
 * numbering is not continuous, so some codes found in a record have no name here.
 */
namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    public static class EventIds
    {
        /// <summary>
        /// Code 0 is Invalid, which is also what a MessageLogEntry built with its parameterless
        /// constructor holds in bytes 8 and 9 until EventId is set.
        /// </summary>
        public static Core.Com.EventId Invalid = Core.Com.EventId.FromUShort(0);
        public static Core.Com.EventId DeviceStart = Core.Com.EventId.FromUShort(1);
        public static Core.Com.EventId DeviceFault = Core.Com.EventId.FromUShort(2);
        public static Core.Com.EventId NetworkFailure = Core.Com.EventId.FromUShort(3);
        public static Core.Com.EventId FaultyFirmwareDownload = Core.Com.EventId.FromUShort(4);
        public static Core.Com.EventId DeviceInternalClockSetting = Core.Com.EventId.FromUShort(5);
        public static Core.Com.EventId TimeSynchronisationFailed = Core.Com.EventId.FromUShort(6);
        public static Core.Com.EventId MeasuringVoltageBreakdown = Core.Com.EventId.FromUShort(7);
        public static Core.Com.EventId VoltageInputOverload = Core.Com.EventId.FromUShort(8);
        public static Core.Com.EventId CurrentInputOverload = Core.Com.EventId.FromUShort(9);
        public static Core.Com.EventId ExceedanceUpperLimits = Core.Com.EventId.FromUShort(10);
        public static Core.Com.EventId ExceedanceLowerLimits = Core.Com.EventId.FromUShort(11);
        public static Core.Com.EventId ExceedanceCombinedLimit = Core.Com.EventId.FromUShort(12);
        /// <summary>
        /// Codes 13 and 14 are skipped, so a record carrying either of them decodes to an EventId
        /// that matches none of these fields.
        /// </summary>
        public static Core.Com.EventId TariffSwitch = Core.Com.EventId.FromUShort(15);
        public static Core.Com.EventId StatusIndicationDI = Core.Com.EventId.FromUShort(16);
        public static Core.Com.EventId DOSwitching = Core.Com.EventId.FromUShort(17);
        public static Core.Com.EventId ImpulseCounterDOOverload = Core.Com.EventId.FromUShort(18);
        public static Core.Com.EventId DeviceTimeChanged = Core.Com.EventId.FromUShort(19);
        public static Core.Com.EventId ResetToFactorySettings = Core.Com.EventId.FromUShort(20);
        public static Core.Com.EventId DeviceConfigurationOfEssentialParameters = Core.Com.EventId.FromUShort(21);
        public static Core.Com.EventId DeviceConfigurationOfOtherParameters = Core.Com.EventId.FromUShort(22);
        public static Core.Com.EventId ResetOfCommunicationParameters = Core.Com.EventId.FromUShort(23);
        public static Core.Com.EventId ResetOfAllExtremalValues = Core.Com.EventId.FromUShort(24);
        public static Core.Com.EventId SettingOfWorkingHourMeter = Core.Com.EventId.FromUShort(25);
        public static Core.Com.EventId ResetOfDayCounter = Core.Com.EventId.FromUShort(26);
        public static Core.Com.EventId ResetOfEventMemory = Core.Com.EventId.FromUShort(27);
        public static Core.Com.EventId ResetOfLoadProfileMemory = Core.Com.EventId.FromUShort(28);
        public static Core.Com.EventId ResetOfAllEnergyCounter = Core.Com.EventId.FromUShort(29);
        /// <summary>
        /// Code 30 is skipped between ResetOfAllEnergyCounter and ResetOfUniversalCounter.
        /// </summary>
        public static Core.Com.EventId ResetOfUniversalCounter = Core.Com.EventId.FromUShort(31);
        public static Core.Com.EventId PasswordProtectionActivated = Core.Com.EventId.FromUShort(32);
        public static Core.Com.EventId PasswordSet = Core.Com.EventId.FromUShort(33);
        public static Core.Com.EventId FirmwareUpdate = Core.Com.EventId.FromUShort(34);
        public static Core.Com.EventId PopupReceipt = Core.Com.EventId.FromUShort(35);
        public static Core.Com.EventId BatteryChange = Core.Com.EventId.FromUShort(36);
        public static Core.Com.EventId AuxiliaryPowerBreakdown = Core.Com.EventId.FromUShort(37);
        public static Core.Com.EventId VoltageDipSag = Core.Com.EventId.FromUShort(38);
        public static Core.Com.EventId VoltageSwell = Core.Com.EventId.FromUShort(39);
        /// <summary>
        /// 40 is the highest code named here, so any larger code read from a record has no field.
        /// </summary>
        public static Core.Com.EventId VoltageInterrupt = Core.Com.EventId.FromUShort(40);
    }
}
