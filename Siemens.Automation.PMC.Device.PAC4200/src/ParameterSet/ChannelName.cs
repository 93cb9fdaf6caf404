/*
 * String keys for PAC4200 channels: tariff energy sums, internal and universal counters, per-slot
 * module channels, device status, and the clock and period channels. Most values are
 * slash-separated paths, while the module and slot channels are plain names.
 */
namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    public static class ChannelName
    {
        /// <summary>
        /// These eight sums, along with Counter_Universal1 and Counter_Universal2 below, are the
        /// extra archive data points listed by ArchiveDataHandler.
        /// </summary>
        public const string Energy_Wh_Import_OnPeakTariff_Sum = "Energy/Wh/Import/OnPeakTariff/Sum";
        public const string Energy_Wh_Export_OnPeakTariff_Sum = "Energy/Wh/Export/OnPeakTariff/Sum";
        public const string Energy_varh_Import_OnPeakTariff_Sum = "Energy/varh/Import/OnPeakTariff/Sum";
        public const string Energy_varh_Export_OnPeakTariff_Sum = "Energy/varh/Export/OnPeakTariff/Sum";

        public const string Energy_Wh_Import_OffPeakTariff_Sum = "Energy/Wh/Import/OffPeakTariff/Sum";
        public const string Energy_Wh_Export_OffPeakTariff_Sum = "Energy/Wh/Export/OffPeakTariff/Sum";
        public const string Energy_varh_Import_OffPeakTariff_Sum = "Energy/varh/Import/OffPeakTariff/Sum";
        public const string Energy_varh_Export_OffPeakTariff_Sum = "Energy/varh/Export/OffPeakTariff/Sum";

        /// <summary>
        /// Unlike the other keys, these two values contain spaces.
        /// </summary>
        public const string Counter_Internal_event_counter = "Counter/Internal/event counter";
        public const string Counter_Internal_counter_all_parameter_changes = "Counter/Internal/counter all parameter changes";
        public const string Counter_Universal1 = "Counter/Universal1";
        public const string Counter_Universal2 = "Counter/Universal2";

        /// <summary>
        /// Module_2 and the Slot2_ channels mirror this group, with only the slot number changed.
        /// </summary>
        public const string Module_1 = "Module 1";
        public const string Slot1_NCONDUCTOR_NCurrent = "Slot1_NCONDUCTOR_NCurrent";
        public const string Slot1_NCONDUCTOR_Adc2_020mA = "Slot1_NCONDUCTOR_Adc2_020mA";
        public const string Slot1_NCONDUCTOR_Adc3_020mA = "Slot1_NCONDUCTOR_Adc3_020mA";

        public const string Module_2 = "Module 2";
        public const string Slot2_NCONDUCTOR_NCurrent = "Slot2_NCONDUCTOR_NCurrent";
        public const string Slot2_NCONDUCTOR_Adc2_020mA = "Slot2_NCONDUCTOR_Adc2_020mA";
        public const string Slot2_NCONDUCTOR_Adc3_020mA = "Slot2_NCONDUCTOR_Adc3_020mA";

        public const string Local_Device_Status_DiagnosticsAndStatus = "Local_Device_Status/DiagnosticsAndStatus";

        /// <summary>
        /// These three are handed to the ArchiveDataProvider base constructor after the two
        /// aggregation period-length properties.
        /// </summary>
        public const string DateTimeOnline_DateTime = "DateTimeOnline/DateTime";
        public const string ActrualTSPeriod_AG1 = "ActrualTSPeriod/AG1";
        public const string ActrualTSPeriod_AG2 = "ActrualTSPeriod/AG2";
    }
}
