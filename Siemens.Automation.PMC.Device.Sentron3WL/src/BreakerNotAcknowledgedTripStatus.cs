using System;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    /// <summary>
    /// Trip flags the breaker reports as not yet acknowledged.
    /// </summary>
    public class BreakerNotAcknowledgedTripStatus : IEquatable<BreakerNotAcknowledgedTripStatus>
    {
        /// <summary>
        /// Gets the LTrip.
        /// </summary>
        /// <value>
        /// The LTrip.
        /// </value>
        public bool LTrip { get; set; }

        /// <summary>
        /// Gets the ITrip.
        /// </summary>
        /// <value>
        /// The ITrip.
        /// </value>
        public bool ITrip { get; set; }

        /// <summary>
        /// Gets the STrip.
        /// </summary>
        /// <value>
        /// The STrip.
        /// </value>
        public bool STrip { get; set; }

        /// <summary>
        /// Gets the GTrip.
        /// </summary>
        /// <value>
        /// The GTrip.
        /// </value>
        public bool GTrip { get; set; }

        /// <summary>
        /// Gets the Advanced Protection Trip.
        /// </summary>
        /// <value>
        /// The Advanced Protection Trip.
        /// </value>
        public bool AdvancedProtectionTrip { get; set; }

        /// <summary>
        /// Gets the NTrip.
        /// </summary>
        /// <value>
        /// The NTrip.
        /// </value>
        public bool NTrip { get; set; }

        /// <summary>
        /// Gets a value indicating whether any trip not acknowledge is present.
        /// </summary>
        /// <value>
        /// <c>true</c> if a trip not acknowledge is present; otherwise, <c>false</c>.
        /// </value>
        public bool AnyTrip => LTrip || ITrip || STrip || GTrip || AdvancedProtectionTrip || NTrip;

        #region equality members

        /// <summary>
        /// AnyTrip comes from the six flags, so comparing it adds nothing but keeps equality in
        /// step with them.
        /// </summary>
        public bool Equals(BreakerNotAcknowledgedTripStatus other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return LTrip == other.LTrip && ITrip == other.ITrip && 
                   STrip == other.STrip && GTrip == other.GTrip && 
                   AdvancedProtectionTrip == other.AdvancedProtectionTrip && 
                   NTrip == other.NTrip && AnyTrip == other.AnyTrip;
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((BreakerNotAcknowledgedTripStatus) obj);
        }

        public override int GetHashCode()
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            return (((((((((LTrip.GetHashCode() * 397) ^ ITrip.GetHashCode()) * 397) ^ STrip.GetHashCode()) * 397) ^
                     GTrip.GetHashCode()) * 397) ^ AdvancedProtectionTrip.GetHashCode()) * 397) ^ NTrip.GetHashCode();
            // ReSharper restore NonReadonlyMemberInGetHashCode
        }

        public static bool operator ==(BreakerNotAcknowledgedTripStatus left, BreakerNotAcknowledgedTripStatus right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(BreakerNotAcknowledgedTripStatus left, BreakerNotAcknowledgedTripStatus right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
