/*
 * Constant channel names used as keys into the device's parameter set. Names containing slashes
 * are grouped paths, and the plain names identify single channels. The archive handler reads
 * exactly four of them, the tariff-1 energy names.
 */
namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public static class ChannelName
    {
        /// <summary>
        /// Five trip log slots, numbered first to fifth under the same DiagTripLog path.
        /// </summary>
        public const string StatusValues_DiagTripLog_Diag_1st_Trip = "StatusValues/DiagTripLog/Diag_1st_Trip";
        public const string StatusValues_DiagTripLog_Diag_2nd_Trip = "StatusValues/DiagTripLog/Diag_2nd_Trip";
        public const string StatusValues_DiagTripLog_Diag_3rd_Trip = "StatusValues/DiagTripLog/Diag_3rd_Trip";
        public const string StatusValues_DiagTripLog_Diag_4th_Trip = "StatusValues/DiagTripLog/Diag_4th_Trip";
        public const string StatusValues_DiagTripLog_Diag_5th_Trip = "StatusValues/DiagTripLog/Diag_5th_Trip";
        /// <summary>
        /// Ten warning log slots under DiagWarningLog, numbered first to tenth.
        /// </summary>
        public const string StatusValues_DiagWarningLog_Diag_1st_Warning = "StatusValues/DiagWarningLog/Diag_1st_Warning";
        public const string StatusValues_DiagWarningLog_Diag_2nd_Warning = "StatusValues/DiagWarningLog/Diag_2nd_Warning";
        public const string StatusValues_DiagWarningLog_Diag_3rd_Warning = "StatusValues/DiagWarningLog/Diag_3rd_Warning";
        public const string StatusValues_DiagWarningLog_Diag_4th_Warning = "StatusValues/DiagWarningLog/Diag_4th_Warning";
        public const string StatusValues_DiagWarningLog_Diag_5th_Warning = "StatusValues/DiagWarningLog/Diag_5th_Warning";
        public const string StatusValues_DiagWarningLog_Diag_6th_Warning = "StatusValues/DiagWarningLog/Diag_6th_Warning";
        public const string StatusValues_DiagWarningLog_Diag_7th_Warning = "StatusValues/DiagWarningLog/Diag_7th_Warning";
        public const string StatusValues_DiagWarningLog_Diag_8th_Warning = "StatusValues/DiagWarningLog/Diag_8th_Warning";
        public const string StatusValues_DiagWarningLog_Diag_9th_Warning = "StatusValues/DiagWarningLog/Diag_9th_Warning";
        public const string StatusValues_DiagWarningLog_Diag_10th_Warning = "StatusValues/DiagWarningLog/Diag_10th_Warning";
        public const string CircuitBreakerState = "CircuitBreakerState";
        public const string CurrentMaxPhase = "CurrentMaxPhase";
        public const string DrawOutFrameAvailable = "DrawOutFrameAvailable";
        public const string TripReason = "TripReason";
        public const string WarningReason = "WarningReason";
        public const string BreakerProfileStatus = "BreakerProfileStatus";
        public const string BreakerProfileStatusImageFileName = "BreakerProfileStatusImageFileName";
        public const string BreakerProfileStatusStateText = "BreakerProfileStatusStateText";
        public const string BreakerProfileStatusMessageText = "BreakerProfileStatusMessageText";
        public const string LastMessagesOid = "LastMessagesOid";
        /// <summary>
        /// Each energy quantity appears as a kWh path, an MWh path and a flat tariff-1 name. Only
        /// the tariff-1 names are archived, and they are compared ordinally, so their exact
        /// spelling matters.
        /// </summary>
        public const string Energy_Wh_Normal_kWh = "Energy/Wh/Normal/kWh";
        public const string Energy_Wh_Normal_MWh = "Energy/Wh/Normal/MWh";
        public const string ActiveEnergyImportTariff1 = "ActiveEnergyImportTariff1";
        public const string Energy_Wh_Reverse_kWh = "Energy/Wh/Reverse/kWh";
        public const string Energy_Wh_Reverse_MWh = "Energy/Wh/Reverse/MWh";
        public const string ActiveEnergyExportTariff1 = "ActiveEnergyExportTariff1";
        public const string Energy_varh_Normal_kWh = "Energy/varh/Normal/kWh";
        public const string Energy_varh_Normal_MWh = "Energy/varh/Normal/MWh";
        public const string ReactiveEnergyImportTariff1 = "ReactiveEnergyImportTariff1";
        public const string Energy_varh_Reverse_kWh = "Energy/varh/Reverse/kWh";
        public const string Energy_varh_Reverse_MWh = "Energy/varh/Reverse/MWh";
        public const string ReactiveEnergyExportTariff1 = "ReactiveEnergyExportTariff1";
        /// <summary>
        /// Channels whose names start with the DS51 prefix, grouped as paths under that prefix.
        /// </summary>
        public const string DS51_ControlSwitchParaSet = "DS51/ControlSwitchParaSet";
        public const string DS51_ParaIrA = "DS51/ParaIrA";
        public const string DS51_ParaIrB = "DS51/ParaIrB";
        public const string DS51_MeterCurrentMaxAll = "DS51/MeterCurrentMaxAll";
        public const string DS51_MeterPhaseMaxCurrent = "DS51/MeterPhaseMaxCurrent";
        public const string DS51_StatusPositionCBreaker_Dummy = "DS51/StatusPositionCBreaker_Dummy";
        /// <summary>
        /// Channels grouped as paths under the DS92 prefix.
        /// </summary>
        public const string DS92_DiagWarningTripUnit = "DS92/DiagWarningTripUnit";
        public const string DS92_DiagTripsTripUnit = "DS92/DiagTripsTripUnit";
        public const string DS92_DiagSetPoints = "DS92/DiagSetPoints";
    }
}
