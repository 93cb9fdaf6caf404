/*
 * Builds a BreakerWarningStatus from a big-endian byte buffer, taking each warning flag from a
 * fixed byte and bit position. The first eight flags come from byte 0, bits 0 to 7, and the next
 * two from byte 1, bits 0 and 1. AnyWarning is read with a separate ToBoolFromBits call over a
 * span starting at byte 0, not derived from the other flags.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class BreakerWarningStatusStructureFactory : IStructureFactory
    {
        private readonly BigEndianByteArray _bytes;

        public BreakerWarningStatusStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        T IStructureFactory.Get<T>()
        {
            var status = new BreakerWarningStatus
            {
                Overload = _bytes.ToBool(0, 0),
                OverloadNConductor = _bytes.ToBool(0, 1),
                LoadShedding = _bytes.ToBool(0, 2),
                LoadPickup = _bytes.ToBool(0, 3),
                PhaseUnbalanceCurrent = _bytes.ToBool(0, 4),
                MicroProcError = _bytes.ToBool(0, 5),
                GroundFault = _bytes.ToBool(0, 6),
                ETUOvertemperature = _bytes.ToBool(0, 7),
                LeadingOverloadTrippingAlarm = _bytes.ToBool(1, 0),
                ShortTimeMeanValueCurrent = _bytes.ToBool(1, 1),
                AnyWarning = _bytes.ToBoolFromBits(0, 2, 0, 16),
            };

            // Returns null when T is not BreakerWarningStatus or one of its base types.
            return status as T;
        }
    }
}
