/*
 * Decodes a big-endian status buffer into a StatusCBreaker, taking the breaker position from a bit
 * field at the start and seven on/off flags from bits 0 to 6 of byte 1.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    /// <summary>
    /// Decodes the two-byte status register into a StatusCBreaker.
    /// </summary>
    public class StatusCBreakerStructureFactory : IStructureFactory
    {
        private readonly BigEndianByteArray _bytes;

        public StatusCBreakerStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        T IStructureFactory.Get<T>()
        {
            // The enum cast does not check the value, so a raw position with no named
            // PositionOfCircuitBreaker member passes through unchanged.
            var status = new StatusCBreaker
            {
                PositionOfCircuitBreaker = (PositionOfCircuitBreaker) _bytes.ToByteFromBits(0, 1, 0, 4),
                BreakerIsOff = _bytes.ToBool(1, 0),
                BreakerIsOn = _bytes.ToBool(1, 1),
                BreakerIsTripped = _bytes.ToBool(1, 2),
                BreakerIsReady = _bytes.ToBool(1, 3),
                SpringCharged = _bytes.ToBool(1, 4),
                BreakerOn1stAux = _bytes.ToBool(1, 5),
                BreakerOn2ndAux = _bytes.ToBool(1, 6),
            };

            // Yields null, not an exception, when T is not StatusCBreaker or one of its base
            // types.
            return status as T;
        }
    }
}
