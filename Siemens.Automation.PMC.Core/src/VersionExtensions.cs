using System;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Extensions for <see cref="Version"/>
    /// </summary>
    public static class VersionExtensions
    {
        /// <summary>
        /// new Version() is 0.0 with Build and Revision undefined (-1), so comparing against it
        /// detects the empty version.
        /// </summary>
        private static readonly Version _empty = new Version();

        /// <summary>
        /// Increment a version by another
        /// </summary>
        /// <remarks>If one of the involved versions has a revision the result uses four fields, if one has a build it uses three fields. Otherwise it uses two fields.</remarks>
        /// <param name="lhs">Left side of the operation</param>
        /// <param name="rhs">Right side of the operation</param>
        public static Version IncBy(this Version lhs, Version rhs)
        {
            // A missing field is -1 and never above 0, so the result grows to four fields only
            // when a revision is really set. Example: 1.2.3 IncBy 0.1 gives 1.3.3.
            if (lhs.Revision > 0 || rhs.Revision > 0)
            {
                // Any field left undefined (-1) joins the sum here, so a missing build in one side
                // lowers the result by one; a negative total makes the Version constructor throw.
                return new Version(lhs.Major + rhs.Major, lhs.Minor + rhs.Minor, lhs.Build + rhs.Build, lhs.Revision + rhs.Revision);
            }

            // Three fields are used when either side carries a build. Example: 1.2 IncBy 0.0.5
            // gives 1.2.4, because the missing build of 1.2 adds -1.
            if (lhs.Build > 0 || rhs.Build > 0)
            {
                return new Version(lhs.Major + rhs.Major, lhs.Minor + rhs.Minor, lhs.Build + rhs.Build);
            }

            return new Version(lhs.Major + rhs.Major, lhs.Minor + rhs.Minor);
        }


        /// <summary>
        /// Increment a version with equal size
        /// </summary>
        /// <remarks>If one of the involved versions has a revision the result uses four fields, if one has a build it uses three fields. Otherwise it uses two fields.</remarks>
        /// <param name="lhs">Left side of the operation</param>
        /// <param name="major">Major component</param>
        /// <param name="minor">Minor component</param>
        /// <param name="revision">Revision component</param>
        /// <param name="build">Build component</param>
        public static Version IncBy(this Version lhs, int major = 0, int minor = 0, int revision = 0, int build = 0)
        {
            // The revision and build parameters are checked against lhs by their own names, so
            // revision goes to the fourth field even though it is listed before build.
            if (lhs.Revision > 0 || revision > 0)
            {
                return new Version(lhs.Major + major, lhs.Minor + minor, lhs.Build + build, lhs.Revision + revision);
            }

            // With only a build given, lhs.Build of -1 plus build 1 yields 0, so 1.2 IncBy(build:
            // 1) gives 1.2.0.
            if (lhs.Build > 0 || build > 0)
            {
                return new Version(lhs.Major + major, lhs.Minor + minor, lhs.Build + build);
            }

            // Default arguments on a two-field version take this path and return an equal copy.
            return new Version(lhs.Major + major, lhs.Minor + minor);
        }

        /// <summary>
        /// Decrement a version by another
        /// </summary>
        /// <remarks>If one of the involved versions has a revision the result uses four fields, if one has a build it uses three fields. Otherwise it uses two fields.</remarks>
        /// <param name="lhs">Left side of the operation</param>
        /// <param name="rhs">Right side of the operation</param>
        public static Version DecBy(this Version lhs, Version rhs)
        {
            // Subtraction follows the same field-count rule as IncBy; a negative field or a -1
            // from a missing side makes the Version constructor throw.
            if (lhs.Revision > 0 || rhs.Revision > 0)
            {
                return new Version(lhs.Major - rhs.Major, lhs.Minor - rhs.Minor, lhs.Build - rhs.Build, lhs.Revision - rhs.Revision);
            }

            if (lhs.Build > 0 || rhs.Build > 0)
            {
                return new Version(lhs.Major - rhs.Major, lhs.Minor - rhs.Minor, lhs.Build - rhs.Build);
            }

            return new Version(lhs.Major - rhs.Major, lhs.Minor - rhs.Minor);
        }

        /// <summary>
        /// Checks if the version is null or empty (Major and Minor are 0, Build and Revision are -1)
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(this Version v)
        {
            return v is null || v == _empty;
        }

        /// <summary>
        /// Checks if the version is not null or empty (Major and Minor are 0, Build and Revision are -1)
        /// </summary>
        /// <param name="v"></param>
        public static bool IsNotNullOrEmpty(this Version v)
        {
            return !v.IsNullOrEmpty();
        }

        /// <summary>
        /// Formats the version with the given number of fields. In difference to <see cref="Version.ToString(int)"/>
        /// this method provides an empty string if the version is null or empty (Major and Minor are 0, Build and Revision are -1). 
        /// </summary>
        /// <param name="v"></param>
        /// <param name="fieldCount"></param>
        /// <returns></returns>
        public static string ToStringOrEmpty(this Version v, int fieldCount)
        {
            // Version.ToString(fieldCount) throws if fieldCount exceeds the defined fields, e.g. 3
            // on a two-field version.
            if (!v.IsNullOrEmpty()) return v.ToString(fieldCount);
            return "";
        }

        /// <summary>
        /// Formats the version with its defined fields, or gives an empty string if the version is
        /// null or empty.
        /// </summary>
        public static string ToStringOrEmpty(this Version v)
        {
            return v.IsNullOrEmpty() ? "" : v.ToString();
        }
    }
}
