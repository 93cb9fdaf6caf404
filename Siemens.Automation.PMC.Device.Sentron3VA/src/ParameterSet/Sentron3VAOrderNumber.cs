/*
 * Builds and parses 12-character 3VA order numbers in the layout "3VA????-????": Get fills each
 * placeholder from enum choices, and each Get* reader maps one fixed position back to an enum or
 * null. Index 3 holds the market digit, index 4 the frame digit, indices 5–6 a two-digit
 * rated-current code, index 8 the breaking-capacity digit, indices 9–10 the trip-unit letter pair
 * and index 11 the pole digit. Positions depend on each other: the frame digit is chosen per
 * market (IEC or UL), and the current code only makes sense with the frame digit. So GetFrameSize
 * and GetIn also read neighbouring characters.
 */
using System;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet
{
    /// <summary>
    /// 3VAabcd-efgh rough guide to allowable values
    /// abcd frame size and type of breaker
    ///            pos 1 - 3V[A2,A3] = IEC, 3V[A6,A7] = UL,
    ///            pos 2 - frame size, 1 = 150A, 6 = 600A
    /// efgh voltage level and breaking capacity
    ///            pos 1 - 0, 1 = 220-240V AC, divides In by 10
    ///            pos 2 - In pos 2
    ///            pos 3 - voltage level, 1 = 500V AC
    ///            pos 4 - breaking capacity e.g. 6 - (16kA)
    /// </summary>
    public class Sentron3VAOrderNumber
    {
        /// <summary>
        /// Composes the number one position at a time. Order matters only where a later step reads
        /// an earlier result: the frame step uses marketType, and the rated-current step uses the
        /// frame digit. Example: IEC_3VA2, _160, ETU320, _100, _3 and _6 put '2' at index 3, '1' at
        /// 4, "HL" at 9, "10" at 5, '3' at 11 and '6' at 8, giving "3VA2110-6HL3".
        /// </summary>
        public static string Get(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN, DDC_Poles poles, DDC_Aic aic)
        {
            // The fixed "3VA" at indices 0–2 and the '-' at index 7 are never overwritten. Each
            // '?' is meant to be replaced by one of the switches below, with 'x' for choices the
            // tables do not cover.
            var orderNumber = "3VA????-????".ToCharArray();

            // Records whether the market is IEC or UL so the frame switch can choose between the
            // two digit schemes. Markets 2 and 3 count as Iec50, and 6 and 7 count as Ul60.
            Market marketType = default(Market);

            // The market digit goes at index 3, directly after the fixed prefix; GetMarket and
            // IsUL read the same position.
            switch (market)
            {
                case DDC_Market.IEC_3VA2:
                    orderNumber[3] = '2';
                    marketType = Market.Iec50;
                    break;
                case DDC_Market.IEC_3VA3:
                    orderNumber[3] = '3';
                    marketType = Market.Iec50;
                    break;
                case DDC_Market.UL_3VA6:
                    orderNumber[3] = '6';
                    marketType = Market.Ul60;
                    break;
                case DDC_Market.UL_3VA7:
                    orderNumber[3] = '7';
                    marketType = Market.Ul60;
                    break;
                // For an unmatched market the digit becomes 'x', but marketType keeps
                // default(Market), and the frame cases below still compare against it.
                default:
                    orderNumber[3] = 'x';
                    break;
            }

            // Kept in a local because the rated-current switch tests it later. It stays 'x' when
            // no frame case matches, since this switch has no default.
            char orderNumberPos4 = 'x';

            switch (frameSize)
            {
                case DDC_FrameSize._100:
                    orderNumberPos4 = '0';
                    break;
                case DDC_FrameSize._150:
                    // Some frame sizes exist in only one market: 150, 600, 800 and 1200 are UL
                    // only, and 160, 630 and 1250 are IEC only. Asking for a size in the wrong
                    // market yields 'x'. For example, _630 gives '4' under a 3VA2 market but 'x'
                    // under 3VA6.
                    orderNumberPos4 = marketType == Market.Iec50 ? 'x' : '1';
                    break;
                case DDC_FrameSize._160:
                    orderNumberPos4 = marketType == Market.Iec50 ? '1' : 'x';
                    break;
                case DDC_FrameSize._250:
                    orderNumberPos4 = '2';
                    break;
                case DDC_FrameSize._400:
                    orderNumberPos4 = '3';
                    break;
                case DDC_FrameSize._600:
                    orderNumberPos4 = marketType == Market.Iec50 ? 'x' : '4';
                    break;
                case DDC_FrameSize._630:
                    orderNumberPos4 = marketType == Market.Iec50 ? '4' : 'x';
                    break;
                case DDC_FrameSize._800:
                    orderNumberPos4 = marketType == Market.Iec50 ? 'x' : '5';
                    break;
                case DDC_FrameSize._1000:
                    // Same size, different digit: 1000 maps to '5' under IEC but to '6' under UL.
                    orderNumberPos4 = marketType == Market.Iec50 ? '5' : '6';
                    break;
                case DDC_FrameSize._1200:
                    orderNumberPos4 = marketType == Market.Iec50 ? 'x' : '6';
                    break;
                case DDC_FrameSize._1250:
                    orderNumberPos4 = marketType == Market.Iec50 ? '6' : 'x';
                    break;
                case DDC_FrameSize._1600:
                    // 1600 likewise maps to '7' under IEC and to '8' under UL.
                    orderNumberPos4 = marketType == Market.Iec50 ? '7' : '8';
                    break;
            }

            // Written after the switch so the 'x' from the initialiser is used when no frame case
            // matched.
            orderNumber[4] = orderNumberPos4;

            // The trip unit is written as a letter pair starting at index 9, the same two
            // characters GetEtuType reads with Substring(9, 2). Each pair appears in only one case
            // here.
            switch (etuType)
            {
                case ETU_TYPE.SnG_CD_ETU_TYPE_MCS110:
                    orderNumber.Set("BB", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU310M:
                    orderNumber.Set("MS", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU320:
                    orderNumber.Set("HL", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU330:
                    orderNumber.Set("HM", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU340:
                    orderNumber.Set("HK", 9);
                    break;
                // Get writes only "HN" for ETU350, although parsing also accepts "HY".
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU350:
                    orderNumber.Set("HN", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU350M:
                    orderNumber.Set("MN", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU550:
                    orderNumber.Set("JP", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU550M:
                    orderNumber.Set("MP", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU556:
                    orderNumber.Set("JT", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU560:
                    orderNumber.Set("JQ", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU820:
                    orderNumber.Set("KL", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU830:
                    orderNumber.Set("KM", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU850:
                    orderNumber.Set("KP", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU856:
                    orderNumber.Set("KT", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU860:
                    orderNumber.Set("KQ", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU860M:
                    orderNumber.Set("MQ", 9);
                    break;
                case ETU_TYPE.SnG_CD_ETU_TYPE_ETU870:
                    orderNumber.Set("KR", 9);
                    break;
                // An unknown trip unit leaves "xx", which GetEtuType turns into null.
                default:
                    orderNumber.Set("xx", 9);
                    break;
            }

            // The rated current is written as two digits at indices 5 and 6 with trailing zeros
            // dropped, so one pair can mean different currents: "10" is 100 or 1000, and "25" is
            // 25 or 250. Most cases therefore write the pair only when the frame digit chosen
            // above carries that current, and write "xx" otherwise.
            switch (iN)
            {
                // Example: _25 with frame digit '0' or '1' gives "25". With frame '2' it gives
                // "xx", because GetIn would read "25" under frame '2' as 250.
                case DDC_In._25:
                    // 0 or 1
                    bool is0or1 = (orderNumberPos4 == '0' || orderNumberPos4 == '1');
                    orderNumber.Set(is0or1 ? "25" : "xx", 5);
                    break;
                // 30, 150 and 200 are written without any frame check, unlike the other currents.
                case DDC_In._30:
                    orderNumber.Set("30", 5);
                    break;
                case DDC_In._40:
                    // 0 or 1
                    bool is0or1dot2 = (orderNumberPos4 == '0' || orderNumberPos4 == '1');
                    orderNumber.Set(is0or1dot2 ? "40" : "xx", 5);
                    break;
                case DDC_In._50:
                    bool isOne = orderNumberPos4 == '1';
                    orderNumber.Set(isOne ? "50" : "xx", 5);
                    break;
                case DDC_In._60:
                    bool isOne1 = (orderNumberPos4 == '1');
                    orderNumber.Set(isOne1 ? "60" : "xx", 5);
                    break;
                case DDC_In._63:
                    bool is0or10 = (orderNumberPos4 == '0' || orderNumberPos4 == '1');
                    orderNumber.Set(is0or10 ? "63" : "xx", 5);
                    break;
                case DDC_In._70:
                    bool isOne2 = (orderNumberPos4 == '1');
                    orderNumber.Set(isOne2 ? "70" : "xx", 5);
                    break;
                case DDC_In._80:
                    bool isOne3 = (orderNumberPos4 == '1');
                    orderNumber.Set(isOne3 ? "80" : "xx", 5);
                    break;
                case DDC_In._90:
                    bool isOne4 = (orderNumberPos4 == '1');
                    orderNumber.Set(isOne4 ? "90" : "xx", 5);
                    break;
                // "10" is shared by 100 (frames 0–2) and 1000 (frames 5–6, see the _1000 case), so
                // on parsing only the frame digit tells them apart.
                case DDC_In._100:
                    bool is0or1or2 = (orderNumberPos4 == '0' || orderNumberPos4 == '1' || orderNumberPos4 == '2');
                    orderNumber.Set(is0or1or2 ? "10" : "xx", 5);
                    break;
                case DDC_In._110:
                    bool is1or2 = (orderNumberPos4 == '1' || orderNumberPos4 == '2');
                    orderNumber.Set(is1or2 ? "11" : "xx", 5);
                    break;
                case DDC_In._125:
                    bool is1or22 = (orderNumberPos4 == '1' || orderNumberPos4 == '2');
                    orderNumber.Set(is1or22 ? "12" : "xx", 5);
                    break;
                case DDC_In._150:
                    orderNumber.Set("15", 5);
                    break;
                case DDC_In._160:
                    bool is1or23 = (orderNumberPos4 == '1' || orderNumberPos4 == '2');
                    orderNumber.Set(is1or23 ? "16" : "xx", 5);
                    break;
                case DDC_In._200:
                    orderNumber.Set("20", 5);
                    break;
                case DDC_In._250:
                    bool is2or3 = (orderNumberPos4 == '2' || orderNumberPos4 == '3');
                    orderNumber.Set(is2or3 ? "25" : "xx", 5);
                    break;
                case DDC_In._400:
                    // 400 is allowed for frame digits 3, 4 and 5, the same frames for which GetIn
                    // reads "40" as 400.
                    bool is3or4or5 = (orderNumberPos4 == '3' || orderNumberPos4 == '4' || orderNumberPos4 == '5');
                    orderNumber.Set(is3or4or5 ? "40" : "xx", 5);
                    break;
                case DDC_In._500:
                    bool is3or4 = (orderNumberPos4 == '3' || orderNumberPos4 == '4');
                    orderNumber.Set(is3or4 ? "50" : "xx", 5);
                    break;
                case DDC_In._600:
                    bool is4or5 = (orderNumberPos4 == '4' || orderNumberPos4 == '5');
                    orderNumber.Set(is4or5 ? "60" : "xx", 5);
                    break;
                case DDC_In._630:
                    bool is4or52 = (orderNumberPos4 == '4' || orderNumberPos4 == '5');
                    orderNumber.Set(is4or52 ? "63" : "xx", 5);
                    break;
                case DDC_In._800:
                    bool is5 = (orderNumberPos4 == '5');
                    orderNumber.Set(is5 ? "80" : "xx", 5);
                    break;
                case DDC_In._1000:
                    bool is5or6 = (orderNumberPos4 == '5' || orderNumberPos4 == '6');
                    orderNumber.Set(is5or6 ? "10" : "xx", 5);
                    break;
                // 1250 needs both frame digit '6' and the IEC market, because '6' is also written
                // for UL frames.
                case DDC_In._1250:
                    bool is6 = (orderNumberPos4 == '6' && marketType == Market.Iec50);
                    orderNumber.Set(is6 ? "12" : "xx", 5);
                    break;
                default:
                    orderNumber.Set("xx", 5);
                    break;
            }

            // The pole count is the last character, at index 11.
            switch (poles)
            {
                case DDC_Poles._3:
                    orderNumber[11] = '3';
                    break;
                case DDC_Poles._4:
                    orderNumber[11] = '4';
                    break;
                default:
                    orderNumber[11] = 'x';
                    break;
            }

            // The breaking-capacity class is a single digit at index 8, right after the '-'
            // separator. Values 0 to 8 map one to one, and anything else gives 'x'.
            switch (aic)
            {
                case DDC_Aic._0:
                    orderNumber[8] = '0';
                    break;
                case DDC_Aic._1:
                    orderNumber[8] = '1';
                    break;
                case DDC_Aic._2:
                    orderNumber[8] = '2';
                    break;
                case DDC_Aic._3:
                    orderNumber[8] = '3';
                    break;
                case DDC_Aic._4:
                    orderNumber[8] = '4';
                    break;
                case DDC_Aic._5:
                    orderNumber[8] = '5';
                    break;
                case DDC_Aic._6:
                    orderNumber[8] = '6';
                    break;
                case DDC_Aic._7:
                    orderNumber[8] = '7';
                    break;
                case DDC_Aic._8:
                    orderNumber[8] = '8';
                    break;
                default:
                    orderNumber[8] = 'x';
                    break;
            }

            // Builds the result string from the filled buffer; unresolved choices appear in it as
            // 'x'.
            return new string(orderNumber);
        }

        /// <summary>
        /// Reads only index 3 and does not check the first three characters. Any string of at least
        /// four characters with 2, 3, 6 or 7 there yields a market; everything else yields null.
        /// </summary>
        public static DDC_Market? GetMarket(string orderNumber)
        {
            if (orderNumber.Length > 3)
            {
                switch (orderNumber[3])
                {
                    case '2':
                        return DDC_Market.IEC_3VA2;
                    case '3':
                        return DDC_Market.IEC_3VA3;
                    case '6':
                        return DDC_Market.UL_3VA6;
                    case '7':
                        return DDC_Market.UL_3VA7;

                }
            }

            return null;
        }

        /// <summary>
        /// Reads the frame digit at index 4. For digits 1, 4, 5 and 6, the meaning depends on the
        /// market, so it calls IsUL. Example: "3VA64..." gives _600, while "3VA24..." gives _630.
        /// </summary>
        public static DDC_FrameSize? GetFrameSize(string orderNumber)
        {
            if (orderNumber.Length > 4)
            {
                switch (orderNumber[4])
                {
                    case '0':
                        return DDC_FrameSize._100;
                    case '1':
                        return IsUL(orderNumber) ? DDC_FrameSize._150 : DDC_FrameSize._160;
                    case '2':
                        return DDC_FrameSize._250;
                    case '3':
                        return DDC_FrameSize._400;
                    case '4':
                        return IsUL(orderNumber) ? DDC_FrameSize._600 : DDC_FrameSize._630;
                    case '5':
                        return IsUL(orderNumber) ? DDC_FrameSize._800 : DDC_FrameSize._1000;
                    case '6':
                        return IsUL(orderNumber) ? DDC_FrameSize._1200 : DDC_FrameSize._1250;
                    case '7':
                        // '7' means 1600 in either market; '8' and any other digit fall through to
                        // null.
                        return DDC_FrameSize._1600;
                    default:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Requires more than 11 characters, i.e. a full 12-character number, even though only
        /// indices 9 and 10 are read.
        /// </summary>
        public static ETU_TYPE? GetEtuType(string orderNumber)
        {
            if (orderNumber.Length > 11)
            {
                switch (orderNumber.Substring(9, 2))
                {
                    case "BB":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_MCS110;
                    case "MS":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU310M;
                    case "HL":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU320;
                    case "HM":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU330;
                    case "HK":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU340;
                    // order number: HN and HY are both ETU350s
                    case "HN":
                    // "HY" is accepted as a second spelling of ETU350 when parsing. Get always
                    // writes "HN", so a number with "HY" does not rebuild to the same text.
                    case "HY":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU350;
                    case "MN":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU350M;
                    case "JP":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU550;
                    case "MP":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU550M;
                    case "JT":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU556;
                    case "JQ":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU560;
                    case "KL":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU820;
                    case "KM":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU830;
                    case "KP":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU850;
                    case "KT":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU856;
                    case "KQ":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU860;
                    case "MQ":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU860M;
                    case "KR":
                        return ETU_TYPE.SnG_CD_ETU_TYPE_ETU870;
                    default:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Reverses the two-digit current code, using the frame digit at index 4 to recover the
        /// scale and, for 1250, the market digit at index 3. Example: "3VA2110-..." reads "10" with
        /// frame '1' and yields _100, while "3VA2510-..." yields _1000.
        /// </summary>
        public static DDC_In? GetIn(string orderNumber)
        {
            // Needs at least eight characters so that indices 3 to 6 exist.
            if (orderNumber.Length > 7)
            {
                string inOrderNumberSubstring = orderNumber.Substring(5, 2);
                string frameSizeOrderNumberSubstring = orderNumber.Substring(4, 1);
                string marketOrderNumberSubstring = orderNumber.Substring(3, 1);
                // Each inner break falls out to the final return null. A known pair with an
                // unexpected frame digit is therefore handled like an unknown pair.
                switch (inOrderNumberSubstring)
                {
                    // pos 6 and 7 are 10, and 1 or 2 in pos 5 gives 100, 5 or 6 gives 1000
                    case "10":
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "1":
                            case "2":
                            case "0":
                                return DDC_In._100;
                            case "5":
                            case "6":
                                return DDC_In._1000;
                        }
                        break;
                    // pos 6 and 7 are 11, and 1 or 2 in pos 5
                    case "11":
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "1":
                            case "2":
                                return DDC_In._110;
                        }
                        break;
                    // pos 6 and 7 are 12, and 1 or 2 in pos 5 gives 125, 6 in pos 5 and 1 2 or
                    // 3 in pos 4 gives 1250
                    case "12":
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "1":
                            case "2":
                                return DDC_In._125;
                            case "6":
                                // Market digit '1' is accepted here alongside the IEC digits 2 and
                                // 3, although GetMarket does not recognise '1'.
                                switch (marketOrderNumberSubstring)
                                {
                                    case "1":
                                    case "2":
                                    case "3":
                                        return DDC_In._1250;
                                }
                                break;
                        }
                        break;
                    // pos 6 and 7 are 15
                    case "15":
                        // Returned for any frame digit, just as Get writes 15, 20 and 30 without a
                        // frame check.
                        return DDC_In._150;
                    // pos 6 and 7 are 16, and 1 or 2 in pos 5
                    case "16":
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "1":
                            case "2":
                                return DDC_In._160;
                        }
                        break;
                    // pos 6 and 7 are 20
                    case "20":
                        return DDC_In._200;
                    // pos 6 and 7 are 25, and 0 or 1 in pos 5 gives 25, 2 or 3 in pos 5 gives 250
                    case "25":
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "0":
                            case "1":
                                return DDC_In._25;
                            case "2":
                            case "3":
                                return DDC_In._250;
                        }
                        break;
                    // pos 6 and 7 are 30
                    case "30":
                        return DDC_In._30;
                    // pos 6 and 7 are 40, and 0 or 1 in pos 5 gives 40, 3 4 or 5 in pos 5 gives 400
                    case "40":
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "0":
                            case "1":
                                return DDC_In._40;
                            case "3":
                            case "4":
                            case "5":
                                return DDC_In._400;
                        }
                        break;
                    // pos 6 and 7 are 50, and 1 in pos 5 gives 50, 3 or 4 in pos 5 gives 500
                    case "50":
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "1":
                                return DDC_In._50;
                            case "3":
                            case "4":
                                return DDC_In._500;
                        }

                        break;
                    // pos 6 and 7 are 60, and 1 in pos 5 gives 60, 4 or 5 in pos 5 gives 600
                    case "60":
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "1":
                                return DDC_In._60;
                            case "4":
                            case "5":
                                return DDC_In._600;
                        }
                        break;
                    // pos 6 and 7 are 63, and 0 or 1 in pos 5 gives 63, 4 or 5 in pos 5 gives 630
                    case "63":
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "0":
                            case "1":
                                return DDC_In._63;
                            case "4":
                            case "5":
                                return DDC_In._630;
                        }
                        break;
                    // pos 6 and 7 are 70, and 1 in pos 5 gives 70 
                    case "70":
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "1":
                                return DDC_In._70;
                        }
                        break;
                    case "80":
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "1":
                                return DDC_In._80;
                            case "5":
                                return DDC_In._800;
                        }
                        break;
                    case "90":
                        // pos 6 and 7 are 90, and 1 in pos 5 gives 90 
                        switch (frameSizeOrderNumberSubstring)
                        {
                            case "1":
                                return DDC_In._90;
                        }
                        break;
                }
            }
           
            return null;
        }

        /// <summary>
        /// Needs a full 12-character number to read the pole digit at index 11. '8' is accepted as
        /// four poles as well as '4', while Get writes only '3' or '4'.
        /// </summary>
        public static DDC_Poles? GetPoles(string orderNumber)
        {
            if (orderNumber.Length > 11)
            {
                switch (orderNumber[11])
                {
                    case '3':
                        return DDC_Poles._3;
                    case '4':
                    case '8':
                        return DDC_Poles._4;
                    default:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads index 8 but first requires more than nine characters. A string that ends right
        /// after the capacity digit therefore returns null.
        /// </summary>
        public static DDC_Aic? GetBreakingCapacityClass(string orderNumber)
        {
            if (orderNumber.Length > 9)
            {
                switch (orderNumber[8])
                {
                    case '0':
                        return DDC_Aic._0;
                    case '1':
                        return DDC_Aic._1;
                    case '2':
                        return DDC_Aic._2;
                    case '3':
                        return DDC_Aic._3;
                    case '4':
                        return DDC_Aic._4;
                    case '5':
                        return DDC_Aic._5;
                    case '6':
                        return DDC_Aic._6;
                    case '7':
                        return DDC_Aic._7;
                    case '8':
                        return DDC_Aic._8;
                    default:
                        break;
                }
            }
           
            return null;
        }

        /// <summary>
        /// Null gives None. Otherwise the first 13 characters, taken with SubstringSafe, must end
        /// in "TB10", i.e. indices 9 to 12, one character past the 12-character layout Get
        /// produces. These indices overlap the trip-unit pair, so GetEtuType returns null for such
        /// a number. Only Can or None is ever returned.
        /// </summary>
        public static DDC_ComModule GetComModuleValueMember(string orderNumber)
        {
            // if there is a TB10 at positions 10 to 13 there is a communication module installed
            if (orderNumber != null && orderNumber.SubstringSafe(0, 13).EndsWith("TB10"))
            {
                return DDC_ComModule.Can;
            }
            return DDC_ComModule.None;
        }

        /// <summary>
        /// Classifies the market digit at index 3 without a length check. It is only called from
        /// GetFrameSize, after that method has confirmed more than four characters.
        /// </summary>
        private static bool IsUL(string orderNumber)
        {
            switch (orderNumber[3])
            {
                case '2':
                case '3':
                    return false;
                case '6':
                case '7':
                    return true;
                default:
                    // An unknown market digit throws instead of returning a value. For such input
                    // GetFrameSize passes the ArgumentException on whenever the frame digit is 1,
                    // 4, 5 or 6.
                    throw new ArgumentException(string.Format("Unknown market {0} for order number {1}", orderNumber[3], orderNumber));
            }
        }
    }
}
