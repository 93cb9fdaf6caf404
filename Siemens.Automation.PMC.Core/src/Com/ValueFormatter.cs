/*
 * Turns a device value into strings on a ChannelValue: RawValue, an invariant-culture number, and
 * Value, the display text in the channel's culture, sometimes also rewriting Unit with a metric
 * prefix. The three public Format overloads (bool, ulong, double) apply the format's ScaleFactor
 * and then dispatch on IValueFormat.DisplayFormat to private helpers. The Scale formats first
 * strip any prefix from the channel unit with Normalize, converting the value to base units, and
 * then Scale picks a new prefix and decimal count from the magnitude. Because Normalize and Scale
 * read and rewrite channelValue.Unit, Unit must be set before those paths run, and it differs
 * afterwards.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using Siemens.Automation.PMC.Core.Logging;
    using Siemens.Automation.PMC.Core.ParameterSet;

    public static class ValueFormatter
    {
        public static bool VerifyValue(IValueVerifier valueVerifier, object value, IValueFormat format, ChannelValue channelValue)
        {
            // Passes straight through to the verifier without formatting anything.
            return valueVerifier.Verify(value, format, channelValue);
        }

        public static void Format(bool value, IValueFormat format, ChannelValue channelValue)
        {
            var culture = channelValue.Culture;
            // true becomes 1 and false becomes 0, and that digit is written to RawValue in
            // invariant form.
            var uvalue = Convert.ToUInt64(value);

            channelValue.RawValue = uvalue.ToString(CultureInfo.InvariantCulture);

            // Only DropDown looks up text, using "0" or "1" as the list key; every other format
            // shows the bare digit in the channel culture.
            if (format.DisplayFormat == DisplayFormat.DropDown)
            {
                FormatDropDown(uvalue, format, channelValue, culture);
            }
            else
            {
                channelValue.Value = uvalue.ToString(culture);
            }
        }

        /// <summary>
        /// Formats an unsigned integer. RawValue gets the scaled number with up to as many decimals
        /// as the display format shows, and Value gets the display text.
        /// </summary>
        public static void Format(ulong value, IValueFormat format, ChannelValue channelValue)
        {
            var culture = channelValue.Culture;
            object scaleValue = value;
            // A factor of exactly 1 leaves the ulong untouched. Whole factors above 1 keep integer
            // arithmetic, e.g. value 7 and factor 10.0 give ulong 70. Fractional factors give a
            // double, e.g. 7 × 2.5 = 17.5.
            if (format.ScaleFactor > 1)
            {
                // The 0.0001 tolerance treats 2.00000001 as whole, and the cast then truncates it
                // to 2, while 2.5 stays on the double path.
                if (Math.Abs(format.ScaleFactor % 1) < 0.0001)
                {
                    scaleValue = value * (ulong)format.ScaleFactor;
                }
                else
                {
                    scaleValue = value * format.ScaleFactor;
                }
            }
            else if (format.ScaleFactor < 1)
            {
                // Any factor below 1, including zero or a negative one, gives a double, e.g. 7 ×
                // 0.1 = 0.7. A negative result makes the later Convert.ToUInt64 and
                // Convert.ToUInt16 calls throw OverflowException.
                scaleValue = value * format.ScaleFactor;
            }

            switch (format.DisplayFormat)
            {
                case DisplayFormat.Boolean:
                    {
                        // The # placeholders drop trailing zeros, so 0.7 becomes "0.7" and 70
                        // becomes "70".
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        // Convert.ToUInt64 rounds a double first, so 0.4 counts as false and 0.6
                        // counts as true; any non-zero result becomes 1.
                        var boolValue = Convert.ToUInt64(scaleValue) == 0 ? 0ul : 1ul;
                        if (format.DropDownList != null)
                        {
                            // With a list, the 0 or 1 is looked up like a DropDown key; without
                            // one, the display is just "0" or "1".
                            FormatDropDown(boolValue, format, channelValue, culture);
                        }
                        else
                        {
                            channelValue.Value = boolValue.ToString(culture);
                        }
                        break;
                    }

                case DisplayFormat.DropDown:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        // Convert.ToUInt64 rounds a fractional scaled value to the nearest integer
                        // before the list lookup.
                        FormatDropDown(Convert.ToUInt64(scaleValue), format, channelValue, culture);
                        break;
                    }

                case DisplayFormat.Hex_X4:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        // The hex text has at least four digits and grows beyond that, e.g. 42
                        // gives "002A" and 0x12345 gives "12345".
                        FormatHex(Convert.ToUInt64(scaleValue), 4, culture, channelValue);
                        break;
                    }

                case DisplayFormat.Hours:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        FormatHours(Convert.ToUInt64(scaleValue), format, culture, channelValue);
                        break;
                    }

                case DisplayFormat.ImSupportedData:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        // Convert.ToUInt16 throws OverflowException for scaled values above 65535;
                        // the same applies to ManufacturerId below.
                        FormatImSupportedData(Convert.ToUInt16(scaleValue), channelValue);
                        break;
                    }

                case DisplayFormat.ManufacturerId:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        FormatManufacturerId(Convert.ToUInt16(scaleValue), channelValue);
                        break;
                    }

                case DisplayFormat.Scale:
                // Timestamp variants format exactly like their base formats in this method.
                case DisplayFormat.Scale_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        FormatScale(Convert.ToDouble(scaleValue), culture, channelValue);
                        break;
                    }

                case DisplayFormat.Scale_MinToX:
                case DisplayFormat.Scale_MinToX_Timestamp:
                    {
                        // RawValue decimals track the format: none for MinToX, one for _X, two for
                        // _XX and three for _XXX.
                        channelValue.RawValue = scaleValue.ToString("0", CultureInfo.InvariantCulture);
                        FormatScaleMinToX(Convert.ToDouble(scaleValue), culture, channelValue);
                        break;
                    }

                case DisplayFormat.Scale_MinToX_X:
                case DisplayFormat.Scale_MinToX_X_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.#", CultureInfo.InvariantCulture);
                        // The helper names run one X ahead of the format names, so Scale_MinToX_X
                        // uses FormatScaleMinToXX.
                        FormatScaleMinToXX(Convert.ToDouble(scaleValue), culture, channelValue);
                        break;
                    }

                case DisplayFormat.Scale_MinToX_XX:
                case DisplayFormat.Scale_MinToX_XX_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.##", CultureInfo.InvariantCulture);
                        FormatScaleMinToXXX(Convert.ToDouble(scaleValue), culture, channelValue);
                        break;
                    }

                case DisplayFormat.Scale_MinToX_XXX:
                case DisplayFormat.Scale_MinToX_XXX_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        FormatScaleMinToXXXX(Convert.ToDouble(scaleValue), culture, channelValue);
                        break;
                    }

                case DisplayFormat.X:
                case DisplayFormat.X_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0", CultureInfo.InvariantCulture);
                        // FormatX floors the value to hundredths before showing it without
                        // decimals.
                        FormatX(Convert.ToDouble(scaleValue), culture, channelValue);
                        break;
                    }

                case DisplayFormat.X_X:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.#", CultureInfo.InvariantCulture);
                        FormatXX(Convert.ToDouble(scaleValue), culture, channelValue);
                        break;
                    }

                case DisplayFormat.X_XX:
                case DisplayFormat.X_XX_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.##", CultureInfo.InvariantCulture);
                        FormatXXX(Convert.ToDouble(scaleValue), culture, channelValue);
                        break;
                    }

                case DisplayFormat.X_XXX:
                case DisplayFormat.X_XXX_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        FormatXXXX(Convert.ToDouble(scaleValue), culture, channelValue);
                        break;
                    }

                case DisplayFormat.X_XXkUnit:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.##", CultureInfo.InvariantCulture);
                        // RawValue keeps the unscaled number, while Value shows the number divided
                        // by 1000 with a k-prefixed unit.
                        FormatXXXkUnit(Convert.ToDouble(scaleValue), format, culture, channelValue);
                        break;
                    }

                default:
                    {
                        // Fallback for any other format: RawValue gets up to three decimals, and
                        // Value uses the default number format of the channel culture.
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        channelValue.Value = scaleValue.ToString(culture);
                        break;
                    }
            }
        }

        /// <summary>
        /// Formats a floating-point value with the same RawValue and Value scheme as the ulong
        /// overload.
        /// </summary>
        public static void Format(double value, IValueFormat format, ChannelValue channelValue)
        {
            var culture = channelValue.Culture;
            // Unlike the ulong overload, the factor is always multiplied in, so a factor of 0
            // gives 0 and a factor of 1 leaves the value unchanged.
            var scaleValue = value * format.ScaleFactor;

            // There are no cases here for Boolean, Hex_X4, ImSupportedData or ManufacturerId, so
            // for doubles those formats take the default branch.
            switch (format?.DisplayFormat)
            {
                case DisplayFormat.DropDown:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        // The cast truncates toward zero, e.g. 2.9 becomes key 2, whereas the
                        // ulong overload rounds with Convert.ToUInt64.
                        FormatDropDown((ulong)scaleValue, format, channelValue, culture);
                        break;
                    }

                case DisplayFormat.Scale:
                case DisplayFormat.Scale_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        FormatScale(scaleValue, culture, channelValue);
                        break;
                    }

                case DisplayFormat.Scale_MinToX:
                case DisplayFormat.Scale_MinToX_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0", CultureInfo.InvariantCulture);
                        FormatScaleMinToX(scaleValue, culture, channelValue);
                        break;
                    }

                case DisplayFormat.Scale_MinToX_X:
                case DisplayFormat.Scale_MinToX_X_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.#", CultureInfo.InvariantCulture);
                        FormatScaleMinToXX(scaleValue, culture, channelValue);
                        break;
                    }

                case DisplayFormat.Scale_MinToX_XX:
                case DisplayFormat.Scale_MinToX_XX_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.##", CultureInfo.InvariantCulture);
                        FormatScaleMinToXXX(scaleValue, culture, channelValue);
                        break;
                    }

                case DisplayFormat.Scale_MinToX_XXX:
                case DisplayFormat.Scale_MinToX_XXX_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        FormatScaleMinToXXXX(scaleValue, culture, channelValue);
                        break;
                    }

                case DisplayFormat.X:
                case DisplayFormat.X_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0", CultureInfo.InvariantCulture);
                        FormatX(scaleValue, culture, channelValue);
                        break;
                    }

                case DisplayFormat.X_X:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.#", CultureInfo.InvariantCulture);
                        FormatXX(scaleValue, culture, channelValue);
                        break;
                    }

                case DisplayFormat.X_XX:
                case DisplayFormat.X_XX_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.##", CultureInfo.InvariantCulture);
                        FormatXXX(scaleValue, culture, channelValue);
                        break;
                    }

                case DisplayFormat.X_XXX:
                case DisplayFormat.X_XXX_Timestamp:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        FormatXXXX(scaleValue, culture, channelValue);
                        break;
                    }
			    case DisplayFormat.X_XXkUnit:
			        {
			            channelValue.RawValue = scaleValue.ToString("0.##", CultureInfo.InvariantCulture);
                        FormatXXXkUnit(scaleValue, format, culture, channelValue);
			            break;
			        }

                case DisplayFormat.Hours:
                    {
                        // RawValue shows a whole number, and Convert.ToUInt64 rounds half to even,
                        // e.g. 2.5 becomes 2; a negative value throws OverflowException.
                        channelValue.RawValue = scaleValue.ToString("0", CultureInfo.InvariantCulture);
                        FormatHours(Convert.ToUInt64(scaleValue), format, culture, channelValue);
                        break;
                    }

                default:
                    {
                        channelValue.RawValue = scaleValue.ToString("0.###", CultureInfo.InvariantCulture);
                        channelValue.Value = scaleValue.ToString(culture);
                        break;
                    }
            }
        }

        /// <summary>
        /// The list key is the invariant decimal string, e.g. 3 gives key "3"; with no list, the
        /// number is shown in brackets as "[3]".
        /// </summary>
        private static void FormatDropDown(ulong value, IValueFormat format, ChannelValue channelValue, CultureInfo culture)
        {
            if (format.DropDownList != null)
            {
                channelValue.Value = format.DropDownList.GetTextByValue(value.ToString(CultureInfo.InvariantCulture), culture);
            }
            else
            {
                channelValue.Value = $"[{value}]";
            }
        }

        /// <summary>
        /// Minutes and seconds become whole hours by integer division, which truncates: 150 with
        /// unit "m" gives "2" and 7199 with unit "s" gives "1", and in both cases Unit becomes "h".
        /// </summary>
        [SuppressMessage("ReSharper", "PossibleLossOfFraction")]
        private static void FormatHours(ulong value, IValueFormat format, CultureInfo culture, ChannelValue channelValue)
        {
            switch (format.Unit)
            {
                case "m":
                    channelValue.Value = (value / 60).ToString("0");
                    channelValue.Unit = "h";

                    break;
                case "s":
                    channelValue.Value = (value / 60 / 60).ToString("0");
                    channelValue.Unit = "h";

                    break;
                default:
                    // Other units keep the number as it is and leave Unit unchanged.
                    channelValue.Value = value.ToString(culture);
                    break;
            }
        }

        /// <summary>
        /// The number is read as IMSupported flags and reuses that display text, e.g. 0 shows
        /// "---".
        /// </summary>
        private static void FormatImSupportedData(ushort value, ChannelValue channelValue)
        {
            var imSupported = (IMSupported)value;

            channelValue.Value = imSupported.ToDisplayString();
        }

        private static void FormatManufacturerId(ushort value, ChannelValue channelValue)
        {
            // One fixed ID gets a named label; every other ID prints as a plain decimal number.
            if (value == 0x2a)
            {
                channelValue.Value = "42 (SIEMENS AG)";
            }
            else
            {
                channelValue.Value = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private static void FormatHex(ulong value, int digits, CultureInfo culture, ChannelValue channelValue)
        {
            // Uppercase hex padded to the given digit count; culture settings do not alter hex
            // digits.
            channelValue.Value = value.ToString($"X{digits}", culture);
        }

        private static void FormatScale(double value, CultureInfo culture, ChannelValue channelValue)
        {
            // Always rescales: any unit prefix is removed first, so Scale sees the value in base
            // units.
            Scale(Normalize(value, channelValue), culture, channelValue);
        }

        private static void FormatScaleMinToX(double value, CultureInfo culture, ChannelValue channelValue)
        {
            // Values below 10000, including every negative value, show as whole numbers with the
            // unit unchanged. From 10000 up the prefix logic takes over, e.g. 25000 with unit "W"
            // becomes "25.00" "kW".
            if (value < 10000)
            {
                channelValue.Value = value.ToString("0", culture);
            }
            else
            {
                Scale(Normalize(value, channelValue), culture, channelValue);
            }
        }

        private static void FormatScaleMinToXX(double value, CultureInfo culture, ChannelValue channelValue)
        {
            // Fewer decimals as the value grows: 999.94 shows "999.9", 1234.6 shows "1235", and
            // 10000 or more is rescaled.
            if (value < 1000)
            {
                channelValue.Value = value.ToString("0.0", culture);
            }
            else if (value < 10000)
            {
                channelValue.Value = value.ToString("0", culture);
            }
            else
            {
                Scale(Normalize(value, channelValue), culture, channelValue);
            }
        }

        private static void FormatScaleMinToXXX(double value, CultureInfo culture, ChannelValue channelValue)
        {
            // Adds a two-decimal band below 100, e.g. 42.5 shows "42.50".
            if (value < 100)
            {
                channelValue.Value = value.ToString("0.00", culture);
            }
            else if (value < 1000)
            {
                channelValue.Value = value.ToString("0.0", culture);
            }
            else if (value < 10000)
            {
                channelValue.Value = value.ToString("0", culture);
            }
            else
            {
                Scale(Normalize(value, channelValue), culture, channelValue);
            }
        }

        private static void FormatScaleMinToXXXX(double value, CultureInfo culture, ChannelValue channelValue)
        {
            // Adds a three-decimal band below 10, e.g. 3.14159 shows "3.142".
            if (value < 10)
            {
                channelValue.Value = value.ToString("0.000", culture);
            }
            else if (value < 100)
            {
                channelValue.Value = value.ToString("0.00", culture);
            }
            else if (value < 1000)
            {
                channelValue.Value = value.ToString("0.0", culture);
            }
            else if (value < 10000)
            {
                channelValue.Value = value.ToString("0", culture);
            }
            else
            {
                Scale(Normalize(value, channelValue), culture, channelValue);
            }
        }

        [SuppressMessage("ReSharper", "PossibleLossOfFraction")]
        private static void FormatX(double value, CultureInfo culture, ChannelValue channelValue)
        {
            // Example: 2.999 floors to 2.99 and then displays as "3".
            value = Math.Floor(value * 100) / 100;

            channelValue.Value = value.ToString("0", culture);
        }

        private static void FormatXX(double value, CultureInfo culture, ChannelValue channelValue)
        {
            channelValue.Value = value.ToString("0.0", culture);
        }

        private static void FormatXXX(double value, CultureInfo culture, ChannelValue channelValue)
        {
            channelValue.Value = value.ToString("0.00", culture);
        }

        private static void FormatXXXX(double value, CultureInfo culture, ChannelValue channelValue)
        {
            channelValue.Value = value.ToString("0.000", culture);
        }

        private static void FormatXXXkUnit(double value, IValueFormat format, CultureInfo culture, ChannelValue channelValue)
        {
            // The value is divided by 1000 and rounded at the tens with banker's rounding, e.g.
            // 12346 becomes 1234.6, rounds to 1235 and shows "12.35".
            channelValue.Value = (Math.Round(value / 10) / 100).ToString("0.00", culture);
            // A k is added unless the unit already starts with k, so "W" becomes "kW" and "kW"
            // stays; a null unit becomes "k".
            channelValue.Unit = format.Unit?.StartsWith("k") == true ? format.Unit : "k" + format.Unit;
        }

        /// <summary>
        /// Strips one metric prefix from a unit of two or more characters and converts the value to
        /// the base unit, e.g. 2500 with "mA" becomes 2.5 with "A". Any other first letter leaves
        /// both the value and the unit unchanged.
        /// </summary>
        private static double Normalize(double value, ChannelValue channelValue)
        {
            var result = value;

            // The length check keeps a one-letter unit such as "m" or "k" from being read as a
            // prefix; a null Unit throws here.
            if (channelValue.Unit.Length > 1)
            {
                switch (channelValue.Unit.Substring(0, 1))
                {
                    case "m":
                        result = result / 1000;
                        channelValue.Unit = channelValue.Unit.Substring(1);
                        break;
                    case "µ":
                        result = result / 1000000;
                        channelValue.Unit = channelValue.Unit.Substring(1);
                        break;
                    case "n":
                        result = result / 1000000000;
                        channelValue.Unit = channelValue.Unit.Substring(1);
                        break;
                    case "p":
                        result = result / 1000000000000;
                        channelValue.Unit = channelValue.Unit.Substring(1);
                        break;
                    case "k":
                        result = result * 1000;
                        channelValue.Unit = channelValue.Unit.Substring(1);
                        break;
                    case "M":
                        result = result * 1000000;
                        channelValue.Unit = channelValue.Unit.Substring(1);
                        break;
                    case "G":
                        result = result * 1000000000;
                        channelValue.Unit = channelValue.Unit.Substring(1);
                        break;
                    case "T":
                        result = result * 1000000000000;
                        channelValue.Unit = channelValue.Unit.Substring(1);
                        break;
                }
            }

            return result;
        }

        [SuppressMessage("ReSharper", "PossibleLossOfFraction")]
        private static void Scale(double value, CultureInfo culture, ChannelValue channelValue)
        {
            var absoluteNumberValue = Math.Abs(value);
            // Normalize scales by powers of 1000 even for bytes, so 2 "kB" becomes 2000 "B" and
            // then shows "1.953" "kB".
            long divisor = channelValue.Unit == "B" ? 1024 : 1000;

            if (absoluteNumberValue < (Math.Pow(divisor, -2) / 10))
            {
                // Below 1e-7 for decimal units, including 0, the unit stays as it is and the value
                // shows "0.000".
                channelValue.Value = value.ToString("0.000", culture);
            }
            else if (absoluteNumberValue < (Math.Pow(divisor, -2)))
            {
                channelValue.Unit = "µ" + channelValue.Unit;
                // The empty pattern gives general formatting rather than a fixed number of
                // decimals.
                channelValue.Value = (value * divisor * divisor).ToString("", culture);
            }
            else if (absoluteNumberValue < (Math.Pow(divisor, -1) / 100))
            {
                channelValue.Unit = "µ" + channelValue.Unit;
                channelValue.Value = (value * divisor * divisor).ToString("0.000", culture);
            }
            else if (absoluteNumberValue < (Math.Pow(divisor, -1) / 10))
            {
                channelValue.Unit = "µ" + channelValue.Unit;
                channelValue.Value = (value * divisor * divisor).ToString("0.00", culture);
            }
            else if (absoluteNumberValue < (Math.Pow(divisor, -1)))
            {
                channelValue.Unit = "µ" + channelValue.Unit;
                channelValue.Value = (value * divisor * divisor).ToString("0.0", culture);
            }
            else if (absoluteNumberValue < (0.01 - 0.000001))
            {
                // The milli bands use fixed limits with small margins, e.g. 0.0042 shows "4.200"
                // "mV", while 0.0099995 falls into the two-decimal band and shows "10.00".
                channelValue.Unit = "m" + channelValue.Unit;
                channelValue.Value = (value * divisor).ToString("0.000", culture);
            }
            else if (absoluteNumberValue < (0.1 - 0.00001))
            {
                channelValue.Unit = "m" + channelValue.Unit;
                channelValue.Value = (value * divisor).ToString("0.00", culture);
            }
            else if (absoluteNumberValue < (1 - 0.0001))
            {
                channelValue.Unit = "m" + channelValue.Unit;
                channelValue.Value = (value * divisor).ToString("0.0", culture);
            }
            else if (absoluteNumberValue < 9.9999)
            {
                // Base-unit bands: below 10 three decimals, below 100 two, and below the divisor
                // one, e.g. 230 with "V" shows "230.000" "V" in this band only if below 10, so it
                // actually shows "230.0".
                channelValue.Value = value.ToString("0.000", culture);
            }
            else if (absoluteNumberValue < 99.9999)
            {
                channelValue.Value = value.ToString("0.00", culture);
            }
            else if (absoluteNumberValue < divisor)
            {
                channelValue.Value = value.ToString("0.0", culture);
            }
            else if (absoluteNumberValue < (divisor * 10))
            {
                // Kilo bands divide once by the divisor, with decimals shrinking as the magnitude
                // grows, e.g. 25000 "W" shows "25.00" "kW".
                channelValue.Unit = "k" + channelValue.Unit;
                channelValue.Value = (value / divisor).ToString("0.000", culture);
            }
            else if (absoluteNumberValue < (divisor * 100))
            {
                channelValue.Unit = "k" + channelValue.Unit;
                channelValue.Value = (value / divisor).ToString("0.00", culture);
            }
            else if (absoluteNumberValue < (divisor * divisor))
            {
                channelValue.Unit = "k" + channelValue.Unit;
                channelValue.Value = (value / divisor).ToString("0.0", culture);
            }
            else if (absoluteNumberValue < (divisor * divisor * 10))
            {
                // Mega, giga and tera repeat the same three-band pattern, each with one more power
                // of the divisor.
                channelValue.Unit = "M" + channelValue.Unit;
                channelValue.Value = (value / (divisor * divisor)).ToString("0.000", culture);
            }
            else if (absoluteNumberValue < (divisor * divisor * 100))
            {
                channelValue.Unit = "M" + channelValue.Unit;
                channelValue.Value = (value / (divisor * divisor)).ToString("0.00", culture);
            }
            else if (absoluteNumberValue < (divisor * divisor * divisor))
            {
                channelValue.Unit = "M" + channelValue.Unit;
                channelValue.Value = (value / (divisor * divisor)).ToString("0.0", culture);
            }
            else if (absoluteNumberValue < (divisor * divisor * divisor * 10))
            {
                channelValue.Unit = "G" + channelValue.Unit;
                channelValue.Value = (value / (divisor * divisor * divisor)).ToString("0.000", culture);
            }
            else if (absoluteNumberValue < (divisor * divisor * divisor * 100))
            {
                channelValue.Unit = "G" + channelValue.Unit;
                channelValue.Value = (value / (divisor * divisor * divisor)).ToString("0.00", culture);
            }
            else if (absoluteNumberValue < (divisor * divisor * divisor * divisor))
            {
                channelValue.Unit = "G" + channelValue.Unit;
                channelValue.Value = (value / (divisor * divisor * divisor)).ToString("0.0", culture);
            }
            else if (absoluteNumberValue < (divisor * divisor * divisor * divisor * 10))
            {
                channelValue.Unit = "T" + channelValue.Unit;
                channelValue.Value = (value / (divisor * divisor * divisor * divisor)).ToString("0.000", culture);
            }
            else if (absoluteNumberValue < (divisor * divisor * divisor * divisor * 100))
            {
                channelValue.Unit = "T" + channelValue.Unit;
                channelValue.Value = (value / (divisor * divisor * divisor * divisor)).ToString("0.00", culture);
            }
            else if (absoluteNumberValue < (divisor * divisor * divisor * divisor * divisor))
            {
                channelValue.Unit = "T" + channelValue.Unit;
                channelValue.Value = (value / (divisor * divisor * divisor * divisor)).ToString("0.0", culture);
            }
            else if (absoluteNumberValue >= (divisor * divisor * divisor * divisor * divisor * 10)) // Huge values!
            {
                // From divisor^5 × 10 upward (1e16 for decimal units), the value stays in tera and
                // is shown without decimals.
                channelValue.Unit = "T" + channelValue.Unit;
                channelValue.Value = (value / (divisor * divisor * divisor * divisor)).ToString("0", culture);
            }
            else
            {
                // Values from divisor^5 up to ten times that match no branch and end here, showing
                // the base-unit number with two decimals. NaN fails every comparison and also ends
                // here.
                channelValue.Value = value.ToString("0.00", culture);
            }
        }
    }
}
