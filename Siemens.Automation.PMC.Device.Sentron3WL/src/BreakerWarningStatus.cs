/*
 * Holds one flag per breaker warning, including an AnyWarning flag that is stored on its own and
 * not computed from the other flags. Two instances are equal when every one of the eleven flags
 * matches, whatever their references. The hash code mixes the same eleven flags, so equal
 * instances always hash alike.
 */
using System;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class BreakerWarningStatus : IEquatable<BreakerWarningStatus>
    {
        public bool AnyWarning { get; set; }
        public bool Overload { get; set; }
        public bool OverloadNConductor { get; set; }
        public bool LoadShedding { get; set; }
        public bool LoadPickup { get; set; }
        public bool PhaseUnbalanceCurrent { get; set; }
        public bool MicroProcError { get; set; }
        public bool GroundFault { get; set; }
        public bool ETUOvertemperature { get; set; }
        public bool LeadingOverloadTrippingAlarm { get; set; }
        public bool ShortTimeMeanValueCurrent { get; set; }
        /// <summary>
        /// Checks null first, then reference identity as a shortcut, then compares all eleven
        /// flags; a flag added to the class must also be added here and in GetHashCode, or equality
        /// and hashing will disagree.
        /// </summary>
        public bool Equals(BreakerWarningStatus other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return AnyWarning == other.AnyWarning && Overload == other.Overload &&
                   OverloadNConductor == other.OverloadNConductor && LoadShedding == other.LoadShedding &&
                   LoadPickup == other.LoadPickup && PhaseUnbalanceCurrent == other.PhaseUnbalanceCurrent &&
                   MicroProcError == other.MicroProcError && GroundFault == other.GroundFault &&
                   ETUOvertemperature == other.ETUOvertemperature && LeadingOverloadTrippingAlarm == other.LeadingOverloadTrippingAlarm &&
                   ShortTimeMeanValueCurrent == other.ShortTimeMeanValueCurrent;
        }

        /// <summary>
        /// The exact GetType comparison means an instance of a derived class never equals a plain
        /// BreakerWarningStatus, even when every flag matches.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((BreakerWarningStatus) obj);
        }

        /// <summary>
        /// Each bool hashes to 1 or 0; the running value is multiplied by 397 and XORed with the
        /// next flag, in declaration order. Overflow wraps silently in the default unchecked
        /// context. For example, AnyWarning true and Overload false give 1*397 ^ 0 = 397 after the
        /// first step.
        /// </summary>
        public override int GetHashCode()
        {
            return (((((((((((((((((((AnyWarning.GetHashCode() * 397) ^ Overload.GetHashCode()) * 397) ^ OverloadNConductor.GetHashCode()) * 397) ^ LoadShedding.GetHashCode()) * 397) ^
                     LoadPickup.GetHashCode()) * 397) ^ PhaseUnbalanceCurrent.GetHashCode()) * 397) ^ MicroProcError.GetHashCode()) * 397) ^ GroundFault.GetHashCode()) * 397) ^
                    ETUOvertemperature.GetHashCode()) * 397) ^ LeadingOverloadTrippingAlarm.GetHashCode()) * 397) ^ ShortTimeMeanValueCurrent.GetHashCode();
        }

        /// <summary>
        /// The static object.Equals returns true for two nulls and false for one null before
        /// calling the virtual Equals, so == never throws on null operands.
        /// </summary>
        public static bool operator ==(BreakerWarningStatus left, BreakerWarningStatus right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(BreakerWarningStatus left, BreakerWarningStatus right)
        {
            return !Equals(left, right);
        }
    }
}
