/*
 * Defines the numeric code sets and name constants that the computed data points use to read
 * device values and to label their own results. The DDC_ enums mirror raw device codes, so their
 * numbers, not their names, must match what the channels deliver, because GetReleaseReason and
 * GetBreakerPosition compare or cast raw uints against them. ChannelName, PropertyName and
 * CommandName hold string keys built with nameof, so each key's text is exactly its identifier,
 * and renaming a constant changes the key the program looks up. PowerDirections supplies the
 * numbers that the PowerDirection computed point publishes.
 */
namespace Siemens.Automation.PMC.Device.Sentron3WA.ParameterSet
{
    /// <summary>
    /// The numbers are explicit, so reordering members does not change the codes; 0 means not set
    /// and 1 means set.
    /// </summary>
    public enum DDC_SPStatus
    {
        DDI_SPStatus_SP_NotSet = 0,
        DDI_SPStatus_SP_Set = 1
    }

    /// <summary>
    /// Same two-value pattern as DDC_SPStatus: OFF is 0 and ON is 1.
    /// </summary>
    public enum DDC_ONOFF
    {
        DDI_ONOFF_OFF = 0,
        DDI_ONOFF_ON = 1
    }

    /// <summary>
    /// GetBreakerPosition casts the raw ComRoleA_BREAKER_POSITION reading to this enum. It maps
    /// CONNECTED (0) and FIX_MOUNTED (5) both to Connected, TEST (1) to Test and DISCONNECTED (2)
    /// to Disconnected.
    /// </summary>
    public enum DDC_BREAKER_POSITION
    {
        DDI_BREAKER_POSITION_CONNECTED = 0,
        DDI_BREAKER_POSITION_TEST = 1,
        DDI_BREAKER_POSITION_DISCONNECTED = 2,
        /// <summary>
        /// ABSENCE and INTERMEDIATE have no case in GetBreakerPosition, so a reading of 3 or 4 ends
        /// as Unsupported without trying the BSS flags.
        /// </summary>
        DDI_BREAKER_POSITION_ABSENCE = 3,
        DDI_BREAKER_POSITION_INTERMEDIATE = 4,
        DDI_BREAKER_POSITION_FIX_MOUNTED = 5
    }

    /// <summary>
    /// Cause of the last trip as the breaker reports it in Etu_BREAKER_LAST_TRIP. Codes 0, 1, 2, 4
    /// and 5 match the texts of the breaker status display; code 3 (INST) has no member.
    /// </summary>
    public enum DDC_BreakerLastTrip
    {
        /// <summary>
        /// GetReleaseReason compares the raw Etu_BREAKER_LAST_TRIP uint with these values, so each
        /// number must equal the device code. A member added here has no effect until a case is
        /// added there; until then its code yields Other.
        /// </summary>
        DDI_BreakerLastTrip_Undefined = 0,
        DDI_BreakerLastTrip_Overload = 1,
        DDI_BreakerLastTrip_Short = 2,
        DDI_BreakerLastTrip_GroundFault = 4,
        DDI_BreakerLastTrip_NC = 5,
        /// <summary>
        /// ExtTrip is the code that GetReleaseReason turns into ReleaseReason.Undefined, while
        /// Undefined (0) turns into None.
        /// </summary>
        DDI_BreakerLastTrip_ExtTrip = 6,
        DDI_BreakerLastTrip_Manual = 7,
        DDI_BreakerLastTrip_Other = 8,
        DDI_BreakerLastTrip_Ssp = 9,
        DDI_BreakerLastTrip_RCD = 10,
        DDI_BreakerLastTrip_RP = 11,
        /// <summary>
        /// Codes 12 to 22 each map to their own ExtTrip ReleaseReason, but the spelling changes on
        /// the way. For example, ExtTripUf (20) becomes ExtTripFU and ExtTripOv (17) becomes
        /// ExtTripOV.
        /// </summary>
        DDI_BreakerLastTrip_ExtTripCu = 12,
        DDI_BreakerLastTrip_ExtTripVu = 13,
        DDI_BreakerLastTrip_ExtTripOTC = 14,
        DDI_BreakerLastTrip_ExtTripOTV = 15,
        DDI_BreakerLastTrip_ExtTripUv = 16,
        DDI_BreakerLastTrip_ExtTripOv = 17,
        DDI_BreakerLastTrip_ExtTripFp = 18,
        DDI_BreakerLastTrip_ExtTripRp = 19,
        DDI_BreakerLastTrip_ExtTripUf = 20,
        DDI_BreakerLastTrip_ExtTripOf = 21,
        DDI_BreakerLastTrip_ExtTripPr = 22
    }

    /// <summary>
    /// Phase codes run from 1 to 3 for L1 to L3, with 0 for an unknown phase.
    /// </summary>
    public enum DDC_Phase
    {
        DDI_Phase_Phase_Unknown = 0,
        DDI_Phase_L1 = 1,
        DDI_Phase_L2 = 2,
        DDI_Phase_L3 = 3
    }

    /// <summary>
    /// Module codes run from 0 to 4, with 0 for NoModule.
    /// </summary>
    public enum DDC_CommunicationModuleType
    {
        NoModule = 0,
        ProfibusModule = 1,
        COM190Module = 2,
        ModbusRTUModule = 3,
        SecureModule = 4
    }

    /// <summary>
    /// PowerDirection publishes the uint of these members, so these numbers are the values a reader
    /// of that data point receives; renumbering changes the published data.
    /// </summary>
    public enum PowerDirections
    {
        /// <summary>
        /// Unknown direction (when a single value is not measured e.g.)
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Configured direction is up = same as measured power sign (+)
        /// </summary>
        ConfiguredUpActualUp = 1,
        /// <summary>
        /// Configured direction is up while measured power sign is down (-)
        /// </summary>
        ConfiguredUpActualDown = 2,
        /// <summary>
        /// Configured direction is down while measured power sign is up (+)
        /// </summary>
        ConfiguredDownActualUp = 3,
        /// <summary>
        /// Configured and measured direction is down (-)
        /// </summary>
        ConfiguredDownActualDown = 4,
    }

    /// <summary>
    /// Channel keys for values read from the device and for the computed data points. Each constant
    /// is nameof itself, so its text equals its name; for example, Etu_P_TOT holds "Etu_P_TOT".
    /// Renaming a constant silently changes the channel that gets looked up.
    /// </summary>
    public static class ChannelName
    {
        public const string Etu_ETU_ERROR_FLAGS = nameof(Etu_ETU_ERROR_FLAGS);
        /// <summary>
        /// Read together with the next constant by BreakerProfileStatusComputed; a value above zero
        /// in either one sets Warning.
        /// </summary>
        public const string Etu_ETU_WARNING_FLAGS = nameof(Etu_ETU_WARNING_FLAGS);
        public const string Etu_CIRCUIT_BREAKER_ALARM_STATE = nameof(Etu_CIRCUIT_BREAKER_ALARM_STATE);
        /// <summary>
        /// GetBreakerPosition prefers this position reading, and whether it holds a value decides
        /// whether the BSS flags are used at all.
        /// </summary>
        public const string ComRoleA_BREAKER_POSITION = nameof(ComRoleA_BREAKER_POSITION);
        /// <summary>
        /// The raw last-trip code that GetReleaseReason maps through DDC_BreakerLastTrip.
        /// </summary>
        public const string Etu_BREAKER_LAST_TRIP = nameof(Etu_BREAKER_LAST_TRIP);
        public const string Etu_DASPLUS_STATUS = nameof(Etu_DASPLUS_STATUS);
        public const string Etu_ETU_STATE_ETUState_VTAP_Connected = nameof(Etu_ETU_STATE_ETUState_VTAP_Connected);
        public const string Etu_ETU_ERROR_FLAGS_TU_UCP_RAM_Error = nameof(Etu_ETU_ERROR_FLAGS_TU_UCP_RAM_Error);
        public const string Etu_PARASET_STATUS = nameof(Etu_PARASET_STATUS);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_LongTime = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_LongTime);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_Neutral = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_Neutral);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ShortTime = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ShortTime);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_dST = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_dST);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_Instantaneous = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_Instantaneous);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_MCR = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_MCR);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_STD = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_STD);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_XTD = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_XTD);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Residual = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Residual);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Direct = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Direct);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_DualMode = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_DualMode);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_HiZ = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_HiZ);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Alarm = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Alarm);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_RCD = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_RCD);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_RP = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_RP);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_DAS_PLUS = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_DAS_PLUS);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_CU = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_CU);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_VU = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_VU);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OTC = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OTC);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OTV = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OTV);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_UV = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_UV);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OV = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OV);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_FP = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_FP);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_RP = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_RP);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_UF = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_UF);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OF = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OF);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_PR = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_PR);
        public const string Etu_AVAILABLE_PROTECTION_FUNCTIONS_ParaSet = nameof(Etu_AVAILABLE_PROTECTION_FUNCTIONS_ParaSet);
        public const string Etu_AVAILABLE_APPLICATION_FUNCTIONS_DemandValues = nameof(Etu_AVAILABLE_APPLICATION_FUNCTIONS_DemandValues);
        public const string Etu_AVAILABLE_APPLICATION_FUNCTIONS_Energies = nameof(Etu_AVAILABLE_APPLICATION_FUNCTIONS_Energies);
        public const string Etu_AVAILABLE_APPLICATION_FUNCTIONS_P_S_Q_PF = nameof(Etu_AVAILABLE_APPLICATION_FUNCTIONS_P_S_Q_PF);
        public const string Etu_AVAILABLE_APPLICATION_FUNCTIONS_COS_f_ASYM_T = nameof(Etu_AVAILABLE_APPLICATION_FUNCTIONS_COS_f_ASYM_T);
        public const string Etu_AVAILABLE_APPLICATION_FUNCTIONS_THD = nameof(Etu_AVAILABLE_APPLICATION_FUNCTIONS_THD);
        /// <summary>
        /// One channel for the BSS and five for IOM_0 to IOM_4; the index in each name is part of
        /// the key text.
        /// </summary>
        public const string DeviceGlobal_ACTIVE_MODULES_BSS = nameof(DeviceGlobal_ACTIVE_MODULES_BSS);
        public const string DeviceGlobal_ACTIVE_MODULES_IOM_0 = nameof(DeviceGlobal_ACTIVE_MODULES_IOM_0);
        public const string DeviceGlobal_ACTIVE_MODULES_IOM_1 = nameof(DeviceGlobal_ACTIVE_MODULES_IOM_1);
        public const string DeviceGlobal_ACTIVE_MODULES_IOM_2 = nameof(DeviceGlobal_ACTIVE_MODULES_IOM_2);
        public const string DeviceGlobal_ACTIVE_MODULES_IOM_3 = nameof(DeviceGlobal_ACTIVE_MODULES_IOM_3);
        public const string DeviceGlobal_ACTIVE_MODULES_IOM_4 = nameof(DeviceGlobal_ACTIVE_MODULES_IOM_4);
        public const string Etu_DIAG_MAINTENANCE_REQUIRED = nameof(Etu_DIAG_MAINTENANCE_REQUIRED);
        public const string Etu_SP1_STATUS = nameof(Etu_SP1_STATUS);
        /// <summary>
        /// Read as a BssStatus structure. When it yields null, BreakerProfileStatusComputed reports
        /// state Unknown and position Unsupported.
        /// </summary>
        public const string Bss_BSS_STATUS = nameof(Bss_BSS_STATUS);
        public const string Etu_I_L123_MAX = nameof(Etu_I_L123_MAX);
        public const string Etu_I_NR_PHASE_MAX = nameof(Etu_I_NR_PHASE_MAX);
        /// <summary>
        /// PowerDirection reads this total active power as a float, and only its sign beyond
        /// ±0.0001 matters there.
        /// </summary>
        public const string Etu_P_TOT = nameof(Etu_P_TOT);
        /// <summary>
        /// Key of the PowerDirection computed data point. Inside this class, nameof resolves to
        /// this constant, so the text is "PowerDirection", the same as the name of the class that
        /// carries it in its attribute.
        /// </summary>
        public const string PowerDirection = nameof(PowerDirection);
        public const string SetPointActive = nameof(SetPointActive);
        /// <summary>
        /// A unified channel gathering most of the status flags on a high level
        /// </summary>
        public const string BreakerProfileStatus = nameof(BreakerProfileStatus);
    }

    /// <summary>
    /// Keys of device properties, kept apart from ChannelName. They use the same nameof pattern, so
    /// FrameSize, for example, holds "FrameSize".
    /// </summary>
    public static class PropertyName
    {
        public const string FrameSize = nameof(FrameSize);
        public const string In = nameof(In);
        public const string Aic = nameof(Aic);
        public const string Poles = nameof(Poles);
        public const string GFType = nameof(GFType);
        public const string ModuleVTAP = nameof(ModuleVTAP);
        public const string ModuleBSS = nameof(ModuleBSS);
        public const string ModuleSlotA = nameof(ModuleSlotA);
        public const string ModuleSlotB = nameof(ModuleSlotB);
        public const string WriteProtection = nameof(WriteProtection);
        public const string ModuleSlotIO_0 = nameof(ModuleSlotIO_0);
        public const string ModuleSlotIO_1 = nameof(ModuleSlotIO_1);
        public const string ModuleSlotIO_2 = nameof(ModuleSlotIO_2);
        public const string ModuleSlotIO_3 = nameof(ModuleSlotIO_3);
        public const string ModuleSlotIO_4 = nameof(ModuleSlotIO_4);

        /// <summary>
        /// The Protection* keys form a key set separate from the AVAILABLE_PROTECTION_FUNCTIONS_
        /// channels, and nothing here links a property to a channel.
        /// </summary>
        public const string ProtectionLT = nameof(ProtectionLT);
        public const string ProtectionN = nameof(ProtectionN);
        public const string ProtectionST = nameof(ProtectionST);
        public const string ProtectionDST = nameof(ProtectionDST);
        public const string ProtectionI = nameof(ProtectionI);
        public const string ProtectionMCR = nameof(ProtectionMCR);
        public const string ProtectionGFStd = nameof(ProtectionGFStd);
        public const string ProtectionGFExt = nameof(ProtectionGFExt);
        public const string ProtectionGFRes = nameof(ProtectionGFRes);
        public const string ProtectionGFDir = nameof(ProtectionGFDir);
        public const string ProtectionGFDual = nameof(ProtectionGFDual);
        public const string ProtectionGFHiz = nameof(ProtectionGFHiz);
        public const string ProtectionGFAlarm = nameof(ProtectionGFAlarm);
        public const string ProtectionRC = nameof(ProtectionRC);
        public const string ProtectionRP = nameof(ProtectionRP);
        public const string ProtectionDAS = nameof(ProtectionDAS);
        public const string ProtectionIU = nameof(ProtectionIU);
        public const string ProtectionVU = nameof(ProtectionVU);
        public const string ProtectionOTHDI = nameof(ProtectionOTHDI);
        public const string ProtectionOTHDV = nameof(ProtectionOTHDV);
        public const string ProtectionUV = nameof(ProtectionUV);
        public const string ProtectionOV = nameof(ProtectionOV);
        public const string ProtectionNPE = nameof(ProtectionNPE);
        public const string ProtectionRPE = nameof(ProtectionRPE);
        public const string ProtectionUF = nameof(ProtectionUF);
        public const string ProtectionOF = nameof(ProtectionOF);
        public const string ProtectionPRD = nameof(ProtectionPRD);


        public const string FeatureEnergy = nameof(FeatureEnergy);
        public const string FeaturePower = nameof(FeaturePower);
        public const string FeatureTHD = nameof(FeatureTHD);
        public const string FeatureDemand = nameof(FeatureDemand);
        public const string FeatureFreqTempAsymCos = nameof(FeatureFreqTempAsymCos);
        public const string FeatureParameterSetB = nameof(FeatureParameterSetB);

        /// <summary>
        /// The Etu_IDENT_ keys keep the prefixed spelling, unlike the short FrameSize, Aic and
        /// Poles keys above, so the two spellings are different strings.
        /// </summary>
        public const string Etu_IDENT_BREAKER_FRAME = nameof(Etu_IDENT_BREAKER_FRAME);
        public const string Etu_IDENT_BREAKER_SWITCH_CAPACITY = nameof(Etu_IDENT_BREAKER_SWITCH_CAPACITY);
        public const string Etu_IDENT_BREAKER_POLES = nameof(Etu_IDENT_BREAKER_POLES);
        public const string Etu_IDENT_ORDER_ID = nameof(Etu_IDENT_ORDER_ID);
        
        public const string Etu_RATED_CURRENT_IN = nameof(Etu_RATED_CURRENT_IN);
        public const string Etu_RATING_MODE_GF = nameof(Etu_RATING_MODE_GF);

        public const string TagFunction = nameof(TagFunction);
        public const string DeviceAddress = nameof(DeviceAddress);
        
        /// <summary>
        /// One order-id key per communication role, A and B. ComRoleA is also the prefix of the
        /// position channel that GetBreakerPosition reads.
        /// </summary>
        public const string ComRoleA_IDENT_ORDER_ID = nameof(ComRoleA_IDENT_ORDER_ID);
        public const string ComRoleB_IDENT_ORDER_ID = nameof(ComRoleB_IDENT_ORDER_ID);

        /// <summary>
        /// PowerDirection reads this as a bool: true selects the ConfiguredUp results and false the
        /// ConfiguredDown ones.
        /// </summary>
        public const string Etu_CONF_DEFAULT_POWER_DIR = nameof(Etu_CONF_DEFAULT_POWER_DIR);

        /// <summary>
        /// The A key and the B key differ in form, with the B key carrying a Group segment, and
        /// each is looked up by its exact text.
        /// </summary>
        public const string Etu_LT_IR_A = nameof(Etu_LT_IR_A);
        public const string Etu_LT_IR_B_Group_LT_IR_B = nameof(Etu_LT_IR_B_Group_LT_IR_B);
    }

    /// <summary>
    /// Command keys follow the same nameof pattern, so SetBlinkingMode holds "SetBlinkingMode".
    /// </summary>
    public static class CommandName
    {
        public const string SetBlinkingMode = nameof(SetBlinkingMode);
    }

}
