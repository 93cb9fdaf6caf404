/*
 * Builds a BreakerNotAcknowledgedTripStatus from raw bytes, taking its six trip flags from bits 0
 * to 5 of byte 0 in turn. AnyTrip is then derived by the status object itself from those flags.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    /// <summary>
    /// The structure BreakerNotAcknowledgedTripStatus
    /// </summary>
    public class BreakerNotAcknowledgedTripStatusStructureFactory : IStructureFactory
    {
        private readonly BigEndianByteArray _bytes;

        /// <summary>
        /// Initializes a new instance of the <see cref="BreakerNotAcknowledgedTripStatusStructureFactory"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public BreakerNotAcknowledgedTripStatusStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        T IStructureFactory.Get<T>()
        {
            // Positions 6 and 7 of byte 0 are not read. Asking for any T other than this status
            // type yields null through as.
            return new BreakerNotAcknowledgedTripStatus
            {
                LTrip = _bytes.ToBool(0, 0),
                ITrip = _bytes.ToBool(0, 1),
                STrip = _bytes.ToBool(0, 2),
                GTrip = _bytes.ToBool(0, 3),
                AdvancedProtectionTrip = _bytes.ToBool(0, 4),
                NTrip = _bytes.ToBool(0, 5)
            } as T;
        }
    }
}
