/*
 * Holds the string constants for this device's channel, command and property names, so other code
 * refers to parameter-set entries by a single spelling. Channel names are slash-separated paths,
 * while property names are flat identifiers. Being const, the values are compiled into any code
 * that references them, so changing one requires rebuilding those callers. The archive handler and
 * provider in this device take their extra data points and aggregation inputs from here.
 */
using System;
using Siemens.Automation.PMC.Device.PAC;

namespace Siemens.Automation.PMC.Device.PAC3220.ParameterSet
{
    /// <summary>
    /// The eight tariff-energy entries and Counter_Universal are the additional archive data points
    /// passed in by ArchiveDataHandler.
    /// </summary>
    public static class ChannelName
    {
        public const string Energy_Wh_Import_OnPeakTariff_Sum = "Energy/Wh/Import/OnPeakTariff/Sum";
        public const string Energy_Wh_Import_OffPeakTariff_Sum = "Energy/Wh/Import/OffPeakTariff/Sum";
        public const string Energy_Wh_Export_OnPeakTariff_Sum = "Energy/Wh/Export/OnPeakTariff/Sum";
        public const string Energy_Wh_Export_OffPeakTariff_Sum = "Energy/Wh/Export/OffPeakTariff/Sum";
        public const string Energy_varh_Import_OnPeakTariff_Sum = "Energy/varh/Import/OnPeakTariff/Sum";
        public const string Energy_varh_Import_OffPeakTariff_Sum = "Energy/varh/Import/OffPeakTariff/Sum";
        public const string Energy_varh_Export_OnPeakTariff_Sum = "Energy/varh/Export/OnPeakTariff/Sum";
        public const string Energy_varh_Export_OffPeakTariff_Sum = "Energy/varh/Export/OffPeakTariff/Sum";
        /// <summary>
        /// The value contains spaces, so it has to match the parameter-set name exactly as written.
        /// </summary>
        public const string Counter_counter_all_parameter_changes = "Counter/counter all parameter changes";
        public const string Counter_Universal = "Counter/Universal";
        public const string Local_Device_Status_DiagnosticsAndStatus = "Local_Device_Status/DiagnosticsAndStatus";
        /// <summary>
        /// Passed to ArchiveDataProvider as its date-time channel.
        /// </summary>
        public const string DateTimeOnline_DateTime = "DateTimeOnline/DateTime";
        /// <summary>
        /// These two feed ArchiveDataProvider: AG1 goes alongside the stage 1 period length and AG2
        /// alongside stage 2.
        /// </summary>
        public const string ActrualTSPeriod_AG1 = "ActrualTSPeriod/AG1";
        public const string ActrualTSPeriod_AG2 = "ActrualTSPeriod/AG2";
    }

    /// <summary>
    /// The only command name defined for this device here.
    /// </summary>
    public static class CommandName
    {
        public const string SetBlinkingMode = "SetBlinkingMode";
    }

    /// <summary>
    /// Slot-specific properties carry a Slot1_ or Slot2_ prefix and come in parallel sets, one for
    /// each module slot.
    /// </summary>
    public static class PropertyName
    {
        public const string Firmware = "Firmware";
        public const string Variant = "Variant";
        public const string Slot1_PluggedModule = "Slot1_PluggedModule";
        public const string Slot2_PluggedModule = "Slot2_PluggedModule";
        public const string PlantIdentifier = "PlantIdentifier";
        public const string LocationIdentifier = "LocationIdentifier";
        public const string IM0Data = "IM0Data";
        public const string SubnetMask = "SubnetMask";
        public const string Gateway = "Gateway";
        public const string MACAddress = "MACAddress";
        public const string Slot1_PROFINET_MACAddress_1 = "Slot1_PROFINET_MACAddress_1";
        public const string Slot1_PROFINET_Subnet = "Slot1_PROFINET_Subnet";
        public const string Slot1_PROFINET_Gateway = "Slot1_PROFINET_Gateway";
        public const string Slot1_NConductorData = "Slot1_NConductorData";
        public const string Slot1_NCONDUCTOR_adc2Mode = "Slot1_NCONDUCTOR_adc2Mode";
        public const string Slot1_NCONDUCTOR_adc3Mode = "Slot1_NCONDUCTOR_adc3Mode";
        public const string Slot1_ModuleInfo = "Slot1_ModuleInfo";
        public const string Slot2_NConductorData = "Slot2_NConductorData";
        public const string Slot2_NCONDUCTOR_adc2Mode = "Slot2_NCONDUCTOR_adc2Mode";
        public const string Slot2_NCONDUCTOR_adc3Mode = "Slot2_NCONDUCTOR_adc3Mode";
        public const string Slot2_ModuleInfo = "Slot2_ModuleInfo";
        public const string ConnectionType = "ConnectionType";
        /// <summary>
        /// Passed to ArchiveDataProvider as the period lengths of aggregation stages 1 and 2.
        /// </summary>
        public const string AggregationStage1Periodlength = "AggregationStage1Periodlength";
        public const string AggregationStage2Periodlength = "AggregationStage2Periodlength";
    }
}
