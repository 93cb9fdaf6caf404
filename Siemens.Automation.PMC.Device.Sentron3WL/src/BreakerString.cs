/*
 * Wraps a single text value read from the breaker and compares instances by that text.
 */
using System;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class BreakerString : IEquatable<BreakerString>
    {
        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; set; }

        #region equality members

        public bool Equals(BreakerString other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Ordinal, case-sensitive string comparison; two null texts are equal.
            return Text == other.Text;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact type match, so a derived instance never equals a BreakerString.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((BreakerString) obj);
        }

        /// <summary>
        /// Text must be set before hashing, since GetHashCode is called on it directly and a null
        /// Text throws.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable once NonReadonlyMemberInGetHashCode
            return Text.GetHashCode();
        }

        public static bool operator ==(BreakerString left, BreakerString right)
        {
            // Static object.Equals makes two null references equal and one null unequal before any
            // instance Equals is reached.
            return Equals(left, right);
        }

        public static bool operator !=(BreakerString left, BreakerString right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
