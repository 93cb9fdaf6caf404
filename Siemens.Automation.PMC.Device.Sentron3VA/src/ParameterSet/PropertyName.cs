namespace Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet
{
    /// <summary>
    /// These are property keys, not channel keys. The IDENT_ and Configuration/ strings contain
    /// characters such as '/' that must be kept verbatim wherever they are used as lookup text.
    /// </summary>
    public static class PropertyName
    {

        /// <summary>
        /// M-ProfileOfUtility-ComputationalProperty. In the CIM based ontology of the automation.connectivity project called MLFB. To be mapped with CIM
        /// 
        /// Initiated with interface property - Constructed via
        /// InitialDiscovery() via mlfb model
        /// </summary>
        public const string MLFB = "MLFB";


        // INITIAL DISCOVERY DURING CONSTRUCTION ==========================================================

        /// <summary>
        /// SentronTechRessources.BreakerMarket
        /// Source: MLFB
        /// </summary>
        public const string Market = "Market";

        /// <summary>
        /// SentronTechRessources.BreakerFrameSize
        /// Source: MLFB
        /// </summary>
        public const string FrameSize = "FrameSize";

        /// <summary>
        /// SentronTechRessources.BreakerEtuType
        /// Source: MLFB
        /// </summary>
        public const string EtuType = "EtuType";

        /// <summary>
        /// SentronTechRessources.BreakerIn
        /// Source: MLFB
        /// </summary>
        public const string In = "In";

        /// <summary>
        /// SentronTechRessources.BreakerPoles
        /// Source: MLFB
        /// </summary>
        public const string Poles = "Poles";

        /// <summary>
        /// SentronTechRessources.BreakerAic
        /// Source: MLFB
        /// </summary>
        public const string Aic = "Aic";

        /// <summary>
        /// see DataReads
        /// MLFB and Firmware
        /// </summary>
        public const string Firmware = "Firmware";

        /// <summary>
        /// Version info of the Breaker ETU configuration by xml file
        /// </summary>
        public const string Configuration_xfb = "Configuration/xfb";

        /// <summary>
        /// Version info of the Breaker RCD configuration by xml file
        /// </summary>
        public const string Configuration_Rcd = "Configuration/Rcd";

        /// <summary>
        /// Version info of the Breaker Com configuration by xml file
        /// </summary>
        public const string Configuration_Com = "Configuration/Com";

        /// <summary>
        /// Version info of the Breaker Pido configuration by xml file
        /// </summary>
        public const string Configuration_Pido = "Configuration/Pido";

        /// <summary>
        /// Version info of the Breaker Seo configuration by xml file
        /// </summary>
        public const string Configuration_Seo = "Configuration/Seo";

        /// <summary>
        /// Gets the CommModule firmware version
        /// reads node 6941 - IEC61131.UVersReadOnly(_pv_vers);
        /// </summary>
        public const string FirmwareCom = "FirmwareCom";

        /// <summary>
        /// HTTP-Command from Sentron Cloud related device configuration - 2021-01-12
        /// Get the breaker market by a http command
        /// IEC/UL
        /// </summary>
        public const string IDENT_BREAKER_MARKET = "IDENT_BREAKER_MARKET";

        /// <summary>
        /// HTTP-Command from Sentron Cloud related device configuration - 2021-01-12
        /// Get the breaker frame by a http command
        /// </summary>
        public const string IDENT_BREAKER_FRAME = "IDENT_BREAKER_FRAME";

        /// <summary>
        /// HTTP-Command from Sentron Cloud related device configuration - 2021-01-12
        /// Get the breaker etu type by a http command
        /// </summary>
        public const string IDENT_ETU_TYPE = "IDENT_ETU_TYPE";

        /// <summary>
        /// HTTP-Command from Sentron Cloud related device configuration - 2021-01-12
        /// Get the breaker rated curent by a http command
        /// </summary>
        public const string IDENT_BREAKER_I_RATED_CURRENT = "IDENT_BREAKER_I_RATED_CURRENT";

        /// <summary>
        /// HTTP-Command from Sentron Cloud related device configuration - 2021-01-12
        /// Get the breaker poles by a http command
        /// </summary>
        public const string IDENT_BREAKER_POLES = "IDENT_BREAKER_POLES";

        /// <summary>
        /// HTTP-Command from Sentron Cloud related device configuration - 2021-01-12
        /// Get the breaker extended mode availability by a http command
        /// For future use for switching 3VA12
        /// </summary>
        public const string EFB_AVAILABLE = "EFB_AVAILABLE";

        /// <summary>
        /// HTTP-Command from Sentron Cloud related device configuration - 2021-01-12
        /// Gets the breaker advanced mode capability by a http command
        /// </summary>
        public const string AFB_AVAILABLE = "AFB_AVAILABLE";

        /// <summary>
        /// 1 page block [62Bit time stamp; 1Byte padding; string[200] and padding to 512 bytes]
        /// </summary>
        public const string IDENT_BREAKER_IM1_DATA = "IDENT_BREAKER_IM1_DATA";

        /// <summary>
        /// k_BICO_IDENT_BREAKER_IM1_DATA_TAG_FUNCTION_OUT
        /// </summary>
        public const string IDENT_BREAKER_IM1_DATA_IM1_DATA_TAG_FUNKTION = "IDENT_BREAKER_IM1_DATA_IM1_DATA_TAG_FUNKTION";

        /// <summary>
        /// k_BICO_IDENT_BREAKER_IM1_DATA_TAG_LOCATION_OUT
        /// 
        /// k_IDENT_BREAKER_IM1_DATA_TAG_LOCATAION_LENGTH = 100
        /// </summary>
        public const string IDENT_BREAKER_IM1_DATA_IM1_DATA_TAG_LOCATION = "IDENT_BREAKER_IM1_DATA_IM1_DATA_TAG_LOCATION";

        /// <summary>
        /// k_BICO_IDENT_BREAKER_IM0_DATA_ORIG_OUT
        /// k_BICO_COM_ACC_MAIN_IM0_DATA_IN_OUT does not work
        /// Offset: 308
        /// Length: 302
        /// </summary>
        public const string IDENT_BREAKER_IM0_DATA_ORIG = "IDENT_BREAKER_IM0_DATA_ORIG";

        /// <summary>
        /// k_IDENT_BREAKER_IM0_DATA_ORIG_OFFSET_SERIAL_NO 
        /// k_IDENT_BREAKER_IM0_DATA_ORIG_LENGTH_SERIAL_NO
        /// </summary>
        public const string IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber = "IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber";

        /// <summary>
        /// 1 page [512 byte]
        /// </summary>
        public const string COM_ACC_IM0_DATA = "COM_ACC_IM0_DATA";

        /// <summary>
        /// In situ the IR value. (ReadOnly)
        /// </summary>
        public const string LT_IR_A = "LT_IR_A";

        /// <summary>
        /// "LIMIT0_PARA_STLIMITPARAM_LIMIT_HYSTERESIS_ImportExport"
        /// </summary>
        public const string LIMIT0_PARA_STLIMITPARAM_LIMIT_HYSTERESIS_Link = "LIMIT0_PARA_STLIMITPARAM_LIMIT_HYSTERESIS_Link";

        /// <summary>
        /// "LIMIT0_PARA_STLIMITPARAM_LIMIT_PICKUP_DELAY_ImportExport"
        /// </summary>
        public const string LIMIT0_PARA_STLIMITPARAM_LIMIT_PICKUP_DELAY_Link = "LIMIT0_PARA_STLIMITPARAM_LIMIT_PICKUP_DELAY_Link";

        /// <summary>
        /// "LIMIT0_PARA_STLIMITPARAM_LIMIT_SOURCE_ImportExport"
        /// </summary>
        public const string LIMIT0_PARA_STLIMITPARAM_LIMIT_SOURCE_Link = "LIMIT0_PARA_STLIMITPARAM_LIMIT_SOURCE_Link";

        /// <summary>
        /// "LIMIT0_PARA_STLIMITPARAM_LIMIT_VALUE_ImportExport"
        /// </summary>
        public const string LIMIT0_PARA_STLIMITPARAM_LIMIT_VALUE_Link = "LIMIT0_PARA_STLIMITPARAM_LIMIT_VALUE_Link";

        /// <summary>
        /// "IEC61131.SENTRON_3VA.DELAYED_ACKNOWLEDGE_COMMAND.STATUS_Internal"
        /// </summary>
        public const string DELAYED_ACKNOWLEDGE_COMMAND_STATUS_Link = "DELAYED_ACKNOWLEDGE_COMMAND_STATUS_Link";

    }
}
