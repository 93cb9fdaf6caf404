namespace Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet
{
    /// <summary>
    /// Several classes include a property "ChannelsDictionary" with MVP regarding device
    /// </summary>
    public static class ChannelName
    {
 
        /// <summary>
        /// This key has no summary of its own and matches its string value exactly. The three
        /// BreakerProfileStatus keys below are separate channels, so renaming any of these strings
        /// breaks every lookup that uses the literal text rather than the constant.
        /// </summary>
        public const string BREAKER_PROFILE_STATUS = "BREAKER_PROFILE_STATUS";


        /// <summary>
        /// k_BICO_BREAKER_WARNINGREASON_OUT
        /// </summary>
        public const string WarningReason = "WarningReason";

        /// <summary>
        /// <see cref="ExBreakerDeviceProfileStatus.ImageFileName"/>
        /// </summary>
        public const string BreakerProfileStatusImageFileName = "BreakerProfileStatusImageFileName";

        /// <summary>
        /// <see cref="ExBreakerDeviceProfileStatus.StateText"/>
        /// </summary>
        public const string BreakerProfileStatusStateText = "BreakerProfileStatusStateText";

        /// <summary>
        /// <see cref="ExBreakerDeviceProfileStatus.MessageText"/>
        /// </summary>
        public const string BreakerProfileStatusMessageText = "BreakerProfileStatusMessageText";

        /// <summary>
        /// k_BICO_BREAKER_HEALTH_INDICATOR_OUT
        /// </summary>
        public const string BREAKER_HEALTH_INDICATOR = "BREAKER_HEALTH_INDICATOR";

        /// <summary>
        /// k_BICO_BREAKER_REMAINING_LIFETIME_REMAINING_TIME_OUT_VALUE
        /// </summary>
        public const string BREAKER_REMAINING_LIFETIME_REMAINING_TIME_Value = "BREAKER_REMAINING_LIFETIME/REMAINING_TIME_Value";

        /// <summary>
        /// k_BICO_BREAKER_REMAINING_LIFETIME_REMAINING_TIME_OUT_STATUS
        /// </summary>
        public const string BREAKER_REMAINING_LIFETIME_REMAINING_TIME_Status = "BREAKER_REMAINING_LIFETIME/REMAINING_TIME_Status";

        /// <summary>
        /// k_BICO_RCD_STATUS_RCD_DEVICE_State_Enum_OUT
        /// </summary>
        public const string RCD_STATUS = "RCD_STATUS";

        /// <summary>
        /// k_BICO_SEO_STATUS_SEO_STATE
        /// </summary>
        public const string SEO_STATE = "SEO_STATE";

        /// <summary>
        /// k_BICO_STATS_I_L123_MAX_OUT
        /// </summary>
        public const string I_L123_MAX = "I_L123_MAX";

        /// <summary>
        /// k_BICO_STATS_I_NR_PHASE_MAX_OUT
        /// </summary>
        public const string I_NR_PHASE_MAX = "I_NR_PHASE_MAX";


        /// <summary>
        /// k_BICO_LT_IR_A
        /// </summary>
        public const string LT_IR_A_PowerConfig = "LT_IR_A_PowerConfig";

        /// <summary>
        /// 74 = EA_IMPORTENERGIEINT3
        /// </summary>
        public const string EA_IMPORT = "EA_IMPORT";



        /// <summary>
        /// 36 = EA_EXPORTENERGIEINT3
        /// </summary>
        public const string EA_EXPORT = "EA_EXPORT";

        /// <summary>
        /// 212 = ER_IMPORTENERGIEREAKTINT3
        /// </summary>
        public const string ER_IMPORT = "ER_IMPORT";

        /// <summary>
        /// 211 = ER_EXPORTENERGIEREAKTINT3
        /// </summary>
        public const string ER_EXPORT = "ER_EXPORT";


        /// <summary>
        /// Id aka OID for the last recent event log entry
        /// </summary>
        public const string LAST_EVENT_LOG_OID_Link = "LAST_EVENT_LOG_OID_Link";

        /// <summary>
        /// can the arc shock based Siemens physical interface be used?
        /// </summary>
        public const string PIDO_AVAILABLE_Link = "PIDO_AVAILABLE_Link";
    }
}
