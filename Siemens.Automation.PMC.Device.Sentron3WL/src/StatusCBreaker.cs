/*
 * Represents the breaker's switch state as a position value plus seven flags, for example on, off,
 * tripped, ready, spring charged and two auxiliary on flags. Two instances are equal when the
 * position and all seven flags match. The hash code is built from the same eight values, so equal
 * instances hash alike.
 */
using System;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class StatusCBreaker : IEquatable<StatusCBreaker>
    {
        public PositionOfCircuitBreaker PositionOfCircuitBreaker { get; set; }
        public bool BreakerIsOff { get; set; }
        public bool BreakerIsOn { get; set; }
        public bool BreakerIsTripped { get; set; }
        public bool BreakerIsReady { get; set; }
        public bool SpringCharged { get; set; }
        public bool BreakerOn1stAux { get; set; }
        public bool BreakerOn2ndAux { get; set; }

        /// <summary>
        /// Checks null, then reference identity, then all eight values; a property added to the
        /// class must also be added here and in GetHashCode.
        /// </summary>
        public bool Equals(StatusCBreaker other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return PositionOfCircuitBreaker == other.PositionOfCircuitBreaker && BreakerIsOff == other.BreakerIsOff &&
                   BreakerIsOn == other.BreakerIsOn && BreakerIsTripped == other.BreakerIsTripped &&
                   BreakerIsReady == other.BreakerIsReady && SpringCharged == other.SpringCharged &&
                   BreakerOn1stAux == other.BreakerOn1stAux && BreakerOn2ndAux == other.BreakerOn2ndAux;
        }

        /// <summary>
        /// Because of the exact GetType comparison, an instance of a derived class never equals a
        /// plain StatusCBreaker.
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

            return Equals((StatusCBreaker) obj);
        }

        /// <summary>
        /// The position enum is cast to its integer value and seeds the hash; each bool then adds 1
        /// or 0 after the running value is multiplied by 397. For example, position 2 with
        /// BreakerIsOff true gives 2*397 ^ 1 = 795 after the first step, and overflow wraps
        /// unchecked.
        /// </summary>
        public override int GetHashCode()
        {
            return ((((((((((((((int) PositionOfCircuitBreaker * 397) ^ BreakerIsOff.GetHashCode()) * 397) ^ BreakerIsOn.GetHashCode()) * 397) ^ BreakerIsTripped.GetHashCode()) * 397) ^
                    BreakerIsReady.GetHashCode()) * 397) ^ SpringCharged.GetHashCode()) * 397) ^ BreakerOn1stAux.GetHashCode()) * 397) ^ BreakerOn2ndAux.GetHashCode();
        }

        /// <summary>
        /// The static object.Equals handles null operands before calling the virtual Equals, so
        /// comparing with null never throws.
        /// </summary>
        public static bool operator ==(StatusCBreaker left, StatusCBreaker right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(StatusCBreaker left, StatusCBreaker right)
        {
            return !Equals(left, right);
        }
    }
}
