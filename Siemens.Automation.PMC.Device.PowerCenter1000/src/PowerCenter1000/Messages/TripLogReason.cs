/*
 * Wraps one trip-reason byte whose upper five bits hold the causation code. The raw byte is kept
 * whole for equality, hashing, text and serialization.
 */
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    using System.Collections.Generic;


    public class TripLogReason

    {
        private byte _value;

        public CausationType Causation

        {
            // The shift drops the low three bits, so 0xE8 (232) gives 29,
            // TripOverCurrentShortCircuit.
            get => (CausationType) (_value >> 3);

            // Setting the causation replaces the whole byte and clears the low three bits, so 30
            // gives 240. Codes above 31 lose their high bits.
            set => _value = (byte) ((byte) value << 3);
        }



        public TripLogReason()

        {
        }

        public TripLogReason(byte content)

        {
            _value = content;
        }

        public override string ToString()

        {
            // Gives text such as "0xE8 = TripOverCurrentShortCircuit"; a code without a name
            // prints as a number.
            return $"0x{_value:X} = {Causation}";
        }

        public bool Equals(TripLogReason other)

        {
            return _value == other._value;
        }

        public override bool Equals(object obj)

        {
            if (ReferenceEquals(null, obj)) return false;

            if (ReferenceEquals(this, obj)) return true;

            if (obj.GetType() != GetType()) return false;

            return Equals((TripLogReason) obj);
        }

        public override int GetHashCode()

        {
            return _value.GetHashCode();
        }

        public IEnumerable<byte> GetBinary()

        {
            return new[] {_value};
        }



        public enum CausationType : byte

        {
            NoTrip = 0,
            TripReasonUnknown = 11,
            TripArcFault = 26,
            TripOverVoltage = 27,
            TripOverCurrentThermal = 28,
            TripOverCurrentShortCircuit = 29,
            TripTest = 30
        }
    }
}
