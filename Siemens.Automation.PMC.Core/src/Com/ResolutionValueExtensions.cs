/*
 * Maps a ResolutionValue to the DisplayFormat that shows that many decimals: Undefined goes to
 * Scale, and ZeroDecimals through ThreeDecimals go to Scale_MinToX through Scale_MinToX_XXX. Any
 * other value throws ArgumentOutOfRangeException, and DisplayFormatExtensions.ToResolution maps
 * the four decimal formats back to 0 to 3.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    using System;

    public static class ResolutionValueExtensions
    {
        public static DisplayFormat ToDisplayFormat(this ResolutionValue resolution)
        {
            switch (resolution)
            {
                case ResolutionValue.Undefined:
                    return DisplayFormat.Scale;
                case ResolutionValue.ZeroDecimals:
                    return DisplayFormat.Scale_MinToX;
                case ResolutionValue.OneDecimal:
                    return DisplayFormat.Scale_MinToX_X;
                case ResolutionValue.TwoDecimals:
                    return DisplayFormat.Scale_MinToX_XX;
                case ResolutionValue.ThreeDecimals:
                    return DisplayFormat.Scale_MinToX_XXX;
                default:
                    throw new ArgumentOutOfRangeException(nameof(resolution), resolution, "Cannot map resolution to DisplayFormat");
            }
        }
    }
}
