using System;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet
{

    /// <summary>
    /// Standards and transformations for readinq the MLFB
    /// </summary>
    public enum DDC_Market
    {
        /// <summary>
        /// IEC
        /// -3VA2
        /// </summary>
        IEC_3VA2 = 0,

        /// <summary>
        /// Reserved
        /// </summary>
        Reserved = 3,

        /// <summary>
        /// IEC
        /// -3VA3
        /// </summary>
        IEC_3VA3 = 4,

        /// <summary>
        /// UL
        /// -3VA6
        /// </summary>
        UL_3VA6 = 1,

        /// <summary>
        /// UL
        /// -3VA7
        /// </summary>
        UL_3VA7 = 5,

        /// <summary>
        /// ANSI
        /// </summary>
        ANSI = 2

    }

    /// <summary>
    /// Frame sizes of the breaker
    /// </summary>
    public enum DDC_FrameSize
    {
        /// <summary>  
        /// 100 = SIZE_1_00
        /// </summary>
        _100 = 128,

        /// <summary>  
        /// 150 = SIZE_1_50
        /// </summary>
        _150 = 136,

        /// <summary>  
        /// 160 = SIZE_1_60
        /// </summary>
        _160 = 129,

        /// <summary>  
        /// 250 = SIZE_2_50
        /// </summary>
        _250 = 130,

        /// <summary>  
        /// 400 = SIZE_4_00
        /// </summary>
        _400 = 131,

        /// <summary>  
        /// 630 = SIZE_6_30
        /// </summary>
        _630 = 132,

        /// <summary>  
        /// 600 = SIZE_6_00
        /// </summary>
        _600 = 137,

        /// <summary>  
        /// 800  = SIZE_8_00
        /// </summary>
        _800 = 138,

        /// <summary>  
        /// 1000 = SIZE_10_00
        /// </summary>
        _1000 = 133,

        /// <summary>  
        /// 1200 = SIZE_12_00
        /// </summary>
        _1200 = 139,

        /// <summary>  
        /// 1250 = SIZE_12_50
        /// </summary>
        _1250 = 134,

        /// <summary>  
        /// 1600 = SIZE_16_00
        /// </summary>
        _1600 = 135

    }

    /// <summary>
    /// Trip unit codes are not in numeric order. Members without an initializer take the previous
    /// value plus one, so 3 to 7 follow ETU320, 9 to 11 follow ETU560 and 13 to 16 follow ETU860.
    /// ETU550M = 19, ETU556 = 17 and ETU856 = 18 are set explicitly. Inserting a member without an
    /// initializer inside one of those runs would shift every code after it. -1 marks the unset
    /// type.
    /// </summary>
    public enum ETU_TYPE
    {
        /// <summary>  
        /// -1  = ETU_TYPE____
        /// </summary>
        SnG_CD_ETU_TYPE____ = -1,

        /// <summary>  
        ///  0  = ETU_TYPE_MCS110
        /// </summary>
        SnG_CD_ETU_TYPE_MCS110 = 0,

        /// <summary>  
        /// 1  = ETU_TYPE_ETU310M
        /// </summary>
        SnG_CD_ETU_TYPE_ETU310M = 1,

        /// <summary>  
        /// 2  = ETU_TYPE_ETU320
        /// </summary>
        SnG_CD_ETU_TYPE_ETU320 = 2,

        /// <summary>  
        /// 3 =  ETU_TYPE_ETU330
        /// </summary>
        SnG_CD_ETU_TYPE_ETU330,

        /// <summary>  
        /// 4 =  ETU_TYPE_ETU340
        /// </summary>
        SnG_CD_ETU_TYPE_ETU340,

        /// <summary>  
        /// 5 =  ETU_TYPE_ETU350
        /// </summary>
        SnG_CD_ETU_TYPE_ETU350,

        /// <summary>  
        /// 6 =  ETU_TYPE_ETU350M
        /// </summary>
        SnG_CD_ETU_TYPE_ETU350M,

        /// <summary>  
        /// 7 =  ETU_TYPE_ETU550
        /// </summary>
        SnG_CD_ETU_TYPE_ETU550,

        /// <summary>  
        /// 19 =  ETU_TYPE_ETU550M
        /// </summary>
        SnG_CD_ETU_TYPE_ETU550M = 19,

        /// <summary>  
        /// 17 =  ETU_TYPE_ETU556
        /// </summary>
        SnG_CD_ETU_TYPE_ETU556 = 17,

        /// <summary>  
        /// 8 =  ETU_TYPE_ETU560
        /// </summary>
        SnG_CD_ETU_TYPE_ETU560 = 8,

        /// <summary>  
        /// 9 =  ETU_TYPE_ETU820
        /// </summary>
        SnG_CD_ETU_TYPE_ETU820,

        /// <summary>  
        /// 10 =  ETU_TYPE_ETU830
        /// </summary>
        SnG_CD_ETU_TYPE_ETU830,

        /// <summary>  
        /// 11 =  ETU_TYPE_ETU850
        /// </summary>
        SnG_CD_ETU_TYPE_ETU850,

        /// <summary>  
        /// 18 =  ETU_TYPE_ETU856
        /// </summary>
        SnG_CD_ETU_TYPE_ETU856 = 18,

        /// <summary>  
        /// 12 =  ETU_TYPE_ETU860
        /// </summary>
        SnG_CD_ETU_TYPE_ETU860 = 12,

        /// <summary>  
        /// 13 =  ETU_TYPE_ETU860M
        /// </summary>
        SnG_CD_ETU_TYPE_ETU860M,

        /// <summary>  
        /// 14 =  ETU_TYPE_ETU870
        /// </summary>
        SnG_CD_ETU_TYPE_ETU870,

        /// <summary>  
        /// 15 =  ETU_TYPE_ETU_DC
        /// </summary>
        SnG_CD_ETU_TYPE_ETU_DC,

        /// <summary>  
        /// 16 =  ETU_TYPE_ETU_DC_MF
        /// </summary>
        SnG_CD_ETU_TYPE_ETU_DC_MF
    }

    /// <summary>
    /// The rated current in amperes is the numeric value itself, so _630 = 630 can be cast straight
    /// to and from an integer. Values that are not listed, such as 300, have no named member.
    /// </summary>
    public enum DDC_In
    {
        /// <summary>  
        /// 25A = IN_25
        /// </summary>
        _25 = 25,

        /// <summary>  
        /// 30A = IN_30
        /// </summary>
        _30 = 30,

        /// <summary>  
        /// 40 = IN_40
        /// </summary>
        _40 = 40,

        /// <summary>  
        /// 50 = IN_50
        /// </summary>
        _50 = 50,

        /// <summary>  
        /// 60 = IN_60
        /// </summary>
        _60 = 60,

        /// <summary>  
        /// 63 = IN_63
        /// </summary>
        _63 = 63,

        /// <summary>  
        /// 70 = IN_70
        /// </summary>
        _70 = 70,

        /// <summary>  
        /// 80 = IN_80
        /// </summary>
        _80 = 80,

        /// <summary>  
        /// 90 = IN_90
        /// </summary>
        _90 = 90,

        /// <summary>  
        /// 100 = IN_100
        /// </summary>
        _100 = 100,

        /// <summary>  
        /// 110 = IN_110
        /// </summary>
        _110 = 110,

        /// <summary>  
        /// 125 = IN_125
        /// </summary>
        _125 = 125,

        /// <summary>  
        /// 150 = IN_150
        /// </summary>
        _150 = 150,

        /// <summary>  
        /// 160 = IN_160
        /// </summary>
        _160 = 160,

        /// <summary>  
        /// 200 = IN_200
        /// </summary>
        _200 = 200,

        /// <summary>  
        /// 250 = IN_250
        /// </summary>
        _250 = 250,

        /// <summary>  
        /// 400 = IN_400
        /// </summary>
        _400 = 400,

        /// <summary>  
        /// 500 = IN_500
        /// </summary>
        _500 = 500,

        /// <summary>  
        /// 600 = IN_600
        /// </summary>
        _600 = 600,

        /// <summary>  
        /// 630 = IN_630
        /// </summary>
        _630 = 630,

        /// <summary>  
        /// 800 = IN_800
        /// </summary>
        _800 = 800,

        /// <summary>  
        /// 1000 = IN_1000
        /// </summary>
        _1000 = 1000,

        /// <summary>  
        /// 1250 = IN_1250
        /// </summary>
        _1250 = 1250
    }

    /// <summary>
    /// Only 3 and 4 poles are defined. The value equals the pole count, so there is no zero-based
    /// index.
    /// </summary>
    public enum DDC_Poles
    {
        /// <summary>  
        /// 3 = POLES_3
        /// </summary>
        _3 = 3,

        /// <summary>  
        /// 4 = POLES_4
        /// </summary>
        _4 = 4
    }

    /// <summary>
    /// The member value is an index mark from 0 to 8, not a current. The breaking capacity in kA is
    /// carried only by the summary text; for example, _5 stands for 65k. Comparisons by number
    /// order the marks, not the capacities.
    /// </summary>
    public enum DDC_Aic
    {
        /// <summary>  
        /// 0 = AIC_MARK_0 7.5k
        /// </summary>
        _0 = 0,

        /// <summary>  
        /// 1 = AIC_MARK_1 10k
        /// </summary>
        _1 = 1,

        /// <summary>  
        /// 2 = AIC_MARK_2 25k
        /// </summary>
        _2 = 2,

        /// <summary>  
        /// 3 = AIC_MARK_3 36k
        /// </summary>
        _3 = 3,

        /// <summary>  
        /// 4 = AIC_MARK_4 50k
        /// </summary>
        _4 = 4,

        /// <summary>  
        /// 5 = AIC_MARK_5 65k
        /// </summary>
        _5 = 5,

        /// <summary>  
        /// 6 = AIC_MARK_6 70k
        /// </summary>
        _6 = 6,

        /// <summary>  
        /// 7 = AIC_MARK_7 85k
        /// </summary>
        _7 = 7,

        /// <summary>  
        /// 8 = AIC_MARK_8 100k
        /// </summary>
        _8 = 8
    }

    /// <summary>
    /// None takes the implicit value 0 and Can is 2; no member has the value 1.
    /// </summary>
    public enum DDC_ComModule {
        None,
        Can = 2
    }

    /// <summary>
    /// Each dropdown list is keyed by the name of its enum, so these strings should keep matching
    /// the enum type names.
    /// </summary>
    public static class DropDownName
    {
        public const string DDC_Aic = "DDC_Aic";
        public const string DDC_ComModule = "DDC_ComModule";
        public const string DDC_FrameSize = "DDC_FrameSize";
        public const string DDC_In = "DDC_In";
        public const string DDC_Market = "DDC_Market";
        public const string DDC_Poles = "DDC_Poles";


        /// <summary>
        /// Describes the breaker/trip reason 
        /// From Enum a list|Dictionary
        /// </summary>
        public const string BREAKER_RELEASE_REASONS = "BREAKER_RELEASE_REASONS";

        /// <summary>
        /// This is the only dropdown key whose enum lacks the DDC_ prefix; it matches the ETU_TYPE
        /// enum name.
        /// </summary>
        public const string ETU_TYPE = "ETU_TYPE";

        /// <summary>
        /// n-Enum
        /// </summary>
        public const string TextsStatusDisplay = "TextsStatusDisplay";

        /// <summary>
        /// Property name for the IO dictionary
        /// </summary>
        public const string ChannelsDictionary = "ChannelsDictionary";
    }
}
