/*
 * Holds one breaker message record (timestamp, reason byte and event source) and gives it value
 * equality. Equality and the hash both use only Timestamp and Reason. Two messages that differ
 * just in Source therefore compare equal and hash alike.
 */
using System;
using NodaTime;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class BreakerMessage : IEquatable<BreakerMessage>
    {
        public BreakerMessage()
        {
            // Starts at the NodaTime default Instant, the Unix epoch, which is also what the
            // structure factory yields when it cannot decode a date.
            Timestamp = default;
        }

        /// <summary>
        ///     Status of the Time stamp
        /// </summary>
        public Instant Timestamp { get; set; }

        /// <summary>
        ///     Reason/Reference Nr
        /// </summary>
        public byte Reason { get; set; }

        /// <summary>
        ///     Trip/Alarm/Warning
        /// </summary>
        public BreakerMessageEventSource Source { get; set; }

        #region equality members

        public bool Equals(BreakerMessage other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Timestamp.Equals(other.Timestamp) && 
                   Reason == other.Reason;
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

            // Exact type match, so an instance of a derived class never equals a BreakerMessage.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((BreakerMessage) obj);
        }

        /// <summary>
        /// Combines the same two fields Equals compares; multiplication binds tighter than ^, so
        /// this is (Timestamp hash * 397) ^ Reason hash.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable once NonReadonlyMemberInGetHashCode
            return Timestamp.GetHashCode() * 397 ^ Reason.GetHashCode();
        }

        public static bool operator ==(BreakerMessage left, BreakerMessage right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(BreakerMessage left, BreakerMessage right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
