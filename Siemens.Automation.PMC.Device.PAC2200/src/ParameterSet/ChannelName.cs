/*
 * Collects channel names as string constants, so callers can refer to parameter set channels
 * without retyping the path-like strings. Each value is the constant's name with underscores
 * turned into slashes. For example, Energy_Wh_Import_OnPeakTariff_Sum holds
 * "Energy/Wh/Import/OnPeakTariff/Sum".
 */
namespace Siemens.Automation.PMC.Device.PAC2200.ParameterSet
{
    /// <summary>
    /// to get a valid channelname call e.g. <c>var name = ChannelName.Counter_Universal;</c>
    /// </summary>
    public static class ChannelName
    {
        /// <summary>
        /// These eight tariff energy names and Counter_Universal are repeated in
        /// ArchiveDataHandler's extra data point list.
        /// </summary>
        public const string Energy_Wh_Import_OnPeakTariff_Sum = "Energy/Wh/Import/OnPeakTariff/Sum";
        public const string Energy_Wh_Import_OffPeakTariff_Sum = "Energy/Wh/Import/OffPeakTariff/Sum";
        public const string Energy_Wh_Export_OnPeakTariff_Sum = "Energy/Wh/Export/OnPeakTariff/Sum";
        public const string Energy_Wh_Export_OffPeakTariff_Sum = "Energy/Wh/Export/OffPeakTariff/Sum";
        public const string Energy_varh_Import_OnPeakTariff_Sum = "Energy/varh/Import/OnPeakTariff/Sum";
        public const string Energy_varh_Import_OffPeakTariff_Sum = "Energy/varh/Import/OffPeakTariff/Sum";
        public const string Energy_varh_Export_OnPeakTariff_Sum = "Energy/varh/Export/OnPeakTariff/Sum";
        public const string Energy_varh_Export_OffPeakTariff_Sum = "Energy/varh/Export/OffPeakTariff/Sum";
        /// <summary>
        /// Here only the first underscore becomes a slash; the others stand for spaces in the
        /// value.
        /// </summary>
        public const string Counter_counter_all_parameter_changes = "Counter/counter all parameter changes";
        public const string Counter_Universal = "Counter/Universal";
        /// <summary>
        /// This name and the two ActrualTSPeriod names are among the strings passed to
        /// ArchiveDataProvider's base.
        /// </summary>
        public const string DateTimeOnline_DateTime = "DateTimeOnline/DateTime";
        public const string ActrualTSPeriod_AG1 = "ActrualTSPeriod/AG1";
        public const string ActrualTSPeriod_AG2 = "ActrualTSPeriod/AG2";
    }
}
