/*
 * Maps between DisplayFormat members. WithTimestamp turns each of the five Scale formats into its
 * timestamp variant. ToResolution turns the four Scale_MinToX formats into a decimal count from 0
 * to 3, and ResolutionValueExtensions.ToDisplayFormat maps those counts back.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    using System;

    public static class DisplayFormatExtensions
    {
        public static DisplayFormat WithTimestamp(this DisplayFormat formatType)
        {
            // Only the five plain Scale formats have a mapping, so calling this on a format that
            // already carries a timestamp also throws.
            switch (formatType)
            {
                case DisplayFormat.Scale: return DisplayFormat.Scale_Timestamp;
                case DisplayFormat.Scale_MinToX: return DisplayFormat.Scale_MinToX_Timestamp;
                case DisplayFormat.Scale_MinToX_X: return DisplayFormat.Scale_MinToX_X_Timestamp;
                case DisplayFormat.Scale_MinToX_XX: return DisplayFormat.Scale_MinToX_XX_Timestamp;
                case DisplayFormat.Scale_MinToX_XXX: return DisplayFormat.Scale_MinToX_XXX_Timestamp;
                // Any other member fails loudly here, so a new Scale format needs its own case.
                default: throw new ArgumentOutOfRangeException(nameof(formatType), formatType, "Cannot map DisplayFormat with timestamp");
            }
        }

        /// <summary>
        /// Make the mapping of a display format to resolution value, which is only valid for Scale_MinToX like display formats.
        /// Otherwise return -1.
        /// </summary>
        public static int ToResolution(this DisplayFormat displayFormat)
        {
            switch (displayFormat) {
                // The result counts the X characters after MinToX, e.g. Scale_MinToX_XX gives 2.
                case DisplayFormat.Scale_MinToX: return 0;
                case DisplayFormat.Scale_MinToX_X: return 1;
                case DisplayFormat.Scale_MinToX_XX: return 2;
                case DisplayFormat.Scale_MinToX_XXX: return 3;
                // Plain Scale and every timestamp variant land here too, because only the four
                // exact members match.
                default:
                    return -1;
            }
        }
    }
}
