/*
 * Builds a BreakerSetpointStatus from raw bytes. Bytes 1, 2 and 3 each supply eight setpoint
 * flags, bits 0 to 7 in order, and byte 0 is not read. AnySetpoint is not computed from the other
 * properties but read in one call over the same span.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    /// <summary>
    /// The structure BreakerSetpointStatus
    /// </summary>
    public class BreakerSetpointStatusStructureFactory : IStructureFactory
    {
        /// <summary>
        /// Raw status bytes supplied at construction; readonly, so never replaced afterwards.
        /// </summary>
        private readonly BigEndianByteArray _bytes;

        /// <summary>
        /// Initializes a new instance of the <see cref="BreakerSetpointStatusStructureFactory"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public BreakerSetpointStatusStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        /// <summary>
        /// Creates a fresh status object on every call, so callers do not share one instance. A T
        /// other than BreakerSetpointStatus gives null.
        /// </summary>
        T IStructureFactory.Get<T>()
        {
            // Each property's position is fixed by its ToBool arguments, so moving a property to
            // another byte or bit changes which device flag it reports. The AnySetpoint call's
            // arguments 1, 3 and 24 match the byte range and the count of flags read individually.
            return new BreakerSetpointStatus
            {
                CosPhiCapacitive = _bytes.ToBool(1, 0),
                CopPhiInductive = _bytes.ToBool(1, 1),
                THDCurrent = _bytes.ToBool(1, 2),
                THDVoltage = _bytes.ToBool(1, 3),
                PeakFactor = _bytes.ToBool(1, 4),
                FormFactor = _bytes.ToBool(1, 5),
                ActivePowerNormalDirection = _bytes.ToBool(1, 6),
                ActivePowerReverseDirection = _bytes.ToBool(1, 7),

                LongTimeMeanValueOfActivePower = _bytes.ToBool(2, 0),
                LongTimeMeanValueOfApparentPower = _bytes.ToBool(2, 1),
                LongTimeMeanValueOfReactivePower = _bytes.ToBool(2, 2),
                ReactivePowerNormalDirection = _bytes.ToBool(2, 3),
                ReactivePowerReverseDirection = _bytes.ToBool(2, 4),
                ApparentPower = _bytes.ToBool(2, 5),
                OverFrequency = _bytes.ToBool(2, 6),
                UnderFrequency = _bytes.ToBool(2, 7),

                Overload = _bytes.ToBool(3, 0),
                OverloadGroundFault = _bytes.ToBool(3, 1),
                OverloadNConductor = _bytes.ToBool(3, 2),
                PhaseUnbalanceCurrent = _bytes.ToBool(3, 3),
                LongTimeMeanValueOfCurrent = _bytes.ToBool(3, 4),
                Undervoltage = _bytes.ToBool(3, 5),
                PhaseUnbalanceVoltage = _bytes.ToBool(3, 6),
                Overvoltage = _bytes.ToBool(3, 7),

                AnySetpoint = _bytes.ToBoolFromBits(1, 3, 0, 24)
            } as T;
        }
    }
}
