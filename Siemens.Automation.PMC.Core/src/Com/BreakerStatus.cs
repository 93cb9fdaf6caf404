/*
 * Holds five breaker state flags as a value type whose equality means all five flags match.
 * Equals(object), GetHashCode and the == and != operators all reduce to this field-by-field
 * comparison, so two statuses with the same flags count as the same key in hashed collections.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com
{
    public struct BreakerStatus : IEquatable<BreakerStatus>
    {
        public bool TrippedMessage { get; set; }
        public bool Warning { get; set; }
        public bool Tripped { get; set; }
        public bool SwitchedOn { get; set; }
        public bool SwitchedOff { get; set; }
        public bool Equals(BreakerStatus other)
        {
            return TrippedMessage == other.TrippedMessage &&
                   Warning == other.Warning &&
                   Tripped == other.Tripped &&
                   SwitchedOn == other.SwitchedOn &&
                   SwitchedOff == other.SwitchedOff;
        }
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            // Any object that is not a boxed BreakerStatus compares unequal instead of failing on
            // the cast.
            return obj is BreakerStatus && Equals((BreakerStatus) obj);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = TrippedMessage.GetHashCode();
                // Each step multiplies the running hash by 397 and XORs in the next flag;
                // unchecked lets the multiplication wrap instead of throwing on overflow.
                hashCode = (hashCode*397) ^ Warning.GetHashCode();
                hashCode = (hashCode*397) ^ Tripped.GetHashCode();
                hashCode = (hashCode*397) ^ SwitchedOn.GetHashCode();
                hashCode = (hashCode*397) ^ SwitchedOff.GetHashCode();
                return hashCode;
            }
        }
        public static bool operator ==(BreakerStatus left, BreakerStatus right)
        {
            return left.Equals(right);
        }
        public static bool operator !=(BreakerStatus left, BreakerStatus right)
        {
            return !left.Equals(right);
        }
    }
}
