/*
 * Maps each release version to the project format version its projects use, and offers an ordering
 * test on raw enum values. Every format is a whole major version, and patches or builds of the
 * same major share one format. The converter factory uses this map to decide which converters fall
 * between two format versions.
 */
using System;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using static Siemens.Automation.PMC.Core.Project.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public static class ReleaseVersionExtensions
    {
        /// <summary>
        /// Checks run top to bottom and the first mask that IsAnySet matches wins, so a combined
        /// value spanning two groups gets the earlier, lower format. For example,
        /// Major_3_Patch_1_Build_8 matches the 3.0 mask and returns 3.0.
        /// </summary>
        public static Version GetProjectFormatVersion(this ReleaseVersion releaseVersion)
        {
            // Unknown is tested by equality before any mask and maps to 0.0. That is the lowest
            // two-part Version, so the factory never selects it for a non-null fromVersion.
            if (releaseVersion == ReleaseVersion.Unknown)
            {
                return new Version(0, 0);
            }
            // All the listed first-release builds share format 1.0.
            if (releaseVersion.IsAnySet(ReleaseVersion.Release_1 |
                                        ReleaseVersion.Major_1_Patch_1_Build_16 |
                                        ReleaseVersion.Major_1_Patch_1_Build_17 |
                                        ReleaseVersion.Major_1_Patch_1_Build_18 |
                                        ReleaseVersion.Major_1_Patch_1_Build_20 |
                                        ReleaseVersion.Major_1_Patch_1_Build_22 |
                                        ReleaseVersion.Major_1_Patch_1_Build_24))
            {
                return new Version(1, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_2_Build_0))
            {
                return new Version(2, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_3_Build_0 |
                                        ReleaseVersion.Major_3_Patch_1_Build_7 |
                                        ReleaseVersion.Major_3_Patch_1_Build_8))
            {
                return new Version(3, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_4_Build_0))
            {
                return new Version(4, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_5_Build_0))
            {
                return new Version(5, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_6_Build_0))
            {
                return new Version(6, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_7_Build_0))
            {
                return new Version(7, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_8_Build_0))
            {
                return new Version(8, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_9_Build_0))
            {
                return new Version(9, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_10_Build_0))
            {
                return new Version(10, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_11_Build_0))
            {
                return new Version(11, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_12_Build_0))
            {
                return new Version(12, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_13_Build_0))
            {
                return new Version(13, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_14_Build_0))
            {
                return new Version(14, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_15_Build_0))
            {
                return new Version(15, 0);
            }
            // Both 16.x entries share format 16.0.
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_16_Patch_1_Build_3 | 
                                        ReleaseVersion.Major_16_Build_7))
            {
                return new Version(16, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_17_Build_0))
            {
                return new Version(17, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_18_Build_0))
            {
                return new Version(18, 0);
            }
            if (releaseVersion.IsAnySet(ReleaseVersion.Major_19_Build_0))
            {
                return new Version(19, 0);
            }
            // Any value matched by no mask lands here, for example a member not listed above.
            // Because the factory walks every enum value, such a gap makes converter enumeration
            // throw.
            throw new ArgumentOutOfRangeException(nameof(releaseVersion),  releaseVersion, "Unknown release version");
        }

        /// <summary>
        /// Compares underlying enum values, so the result follows the members' numeric order rather
        /// than the format versions returned above.
        /// </summary>
        internal static bool IsBefore(this ReleaseVersion lhs, ReleaseVersion rhs) => lhs < rhs;
    }
}
