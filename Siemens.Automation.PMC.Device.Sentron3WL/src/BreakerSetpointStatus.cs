using System;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    /// <summary>
    /// The structure BreakerSetpointStatus
    /// </summary>
    public class BreakerSetpointStatus : IEquatable<BreakerSetpointStatus>
    {
        /// <summary>
        /// Gets the any setpoint.
        /// </summary>
        /// <value>
        /// The any setpoint.
        /// </value>
        public bool AnySetpoint { get; set; }

        /// <summary>
        /// Gets the cosPhiCapacitive.
        /// </summary>
        /// <value>
        /// The cosPhiCapacitive.
        /// </value>
        public bool CosPhiCapacitive { get; set; }

        /// <summary>
        /// Gets the CopPhiInductive.
        /// </summary>
        /// <value>
        /// The CopPhiInductive.
        /// </value>
        public bool CopPhiInductive { get; set; }

        /// <summary>
        /// Gets the THDCurrent.
        /// </summary>
        /// <value>
        /// The THDCurrent.
        /// </value>
        public bool THDCurrent { get; set; }

        /// <summary>
        /// Gets the THDVoltage.
        /// </summary>
        /// <value>
        /// The THDVoltage.
        /// </value>
        public bool THDVoltage { get; set; }

        /// <summary>
        /// Gets the peak factor.
        /// </summary>
        /// <value>
        /// The peak factor.
        /// </value>
        public bool PeakFactor { get; set; }

        /// <summary>
        /// Gets the form factor.
        /// </summary>
        /// <value>
        /// The form factor.
        /// </value>
        public bool FormFactor { get; set; }

        /// <summary>
        /// Gets the ActivePower normal direction.
        /// </summary>
        /// <value>
        /// The ActivePower normal direction.
        /// </value>
        public bool ActivePowerNormalDirection { get; set; }

        /// <summary>
        /// Gets the ActivePower reverse direction.
        /// </summary>
        /// <value>
        /// The ActivePower reverse direction.
        /// </value>
        public bool ActivePowerReverseDirection { get; set; }

        /// <summary>
        ///  Gets the Long Time Mean Value Of ActivePower.
        /// </summary>
        /// <value>
        /// The Long Time Mean Value Of ActivePower.
        /// </value>
        public bool LongTimeMeanValueOfActivePower { get; set; }

        /// <summary>
        /// Gets the Long Time Mean Value Of ApparentPower.
        /// </summary>
        /// <value>
        /// The Long Time Mean Value Of ApparentPower.
        /// </value>
        public bool LongTimeMeanValueOfApparentPower { get; set; }

        /// <summary>
        /// Gets the Long Time Mean Value Of ReactivePower.
        /// </summary>
        /// <value>
        /// The Long Time Mean Value Of ReactivePower.
        /// </value>
        public bool LongTimeMeanValueOfReactivePower { get; set; }

        /// <summary>
        /// Gets the ReactivePower normal direction.
        /// </summary>
        /// <value>
        /// The ReactivePower normal direction.
        /// </value>
        public bool ReactivePowerNormalDirection { get; set; }

        /// <summary>
        /// Gets the ReactivePower reverse direction.
        /// </summary>
        /// <value>
        /// The ReactivePower reverse direction.
        /// </value>
        public bool ReactivePowerReverseDirection { get; set; }

        /// <summary>
        /// Gets the ApparentPower.
        /// </summary>
        /// <value>
        /// The ApparentPower.
        /// </value>
        public bool ApparentPower { get; set; }

        /// <summary>
        /// Gets the OverFrequency.
        /// </summary>
        /// <value>
        /// The OverFrequency.
        /// </value>
        public bool OverFrequency { get; set; }

        /// <summary>
        /// Gets the UnderFrequency.
        /// </summary>
        /// <value>
        /// The UnderFrequency.
        /// </value>
        public bool UnderFrequency { get; set; }

        /// <summary>
        /// Gets the Overload.
        /// </summary>
        /// <value>
        /// The Overload.
        /// </value>
        public bool Overload { get; set; }

        /// <summary>
        /// Gets the OverloadGroundFault.
        /// </summary>
        /// <value>
        /// The OverloadGroundFault.
        /// </value>
        public bool OverloadGroundFault { get; set; }

        /// <summary>
        /// Gets the OverloadNConductor.
        /// </summary>
        /// <value>
        /// The OverloadNConductor.
        /// </value>
        public bool OverloadNConductor { get; set; }

        /// <summary>
        /// Gets the PhaseUnbalanceCurrent.
        /// </summary>
        /// <value>
        /// The PhaseUnbalanceCurrent.
        /// </value>
        public bool PhaseUnbalanceCurrent { get; set; }

        /// <summary>
        /// Gets the LongTimeMeanValueOfCurrent.
        /// </summary>
        /// <value>
        /// The LongTimeMeanValueOfCurrent.
        /// </value>
        public bool LongTimeMeanValueOfCurrent { get; set; }

        /// <summary>
        /// Gets the Undervoltage.
        /// </summary>
        /// <value>
        /// The Undervoltage.
        /// </value>
        public bool Undervoltage { get; set; }

        /// <summary>
        /// Gets the PhaseUnbalanceVoltage.
        /// </summary>
        /// <value>
        /// The PhaseUnbalanceVoltage.
        /// </value>
        public bool PhaseUnbalanceVoltage { get; set; }

        /// <summary>
        /// Gets the Overvoltage.
        /// </summary>
        /// <value>
        /// The Overvoltage.
        /// </value>
        public bool Overvoltage { get; set; }

        #region equality members

        /// <summary>
        /// All 25 flags, AnySetpoint included, take part in equality and hashing.
        /// </summary>
        public bool Equals(BreakerSetpointStatus other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return AnySetpoint == other.AnySetpoint && CosPhiCapacitive == other.CosPhiCapacitive &&
                   CopPhiInductive == other.CopPhiInductive && THDCurrent == other.THDCurrent &&
                   THDVoltage == other.THDVoltage && PeakFactor == other.PeakFactor &&
                   FormFactor == other.FormFactor && ActivePowerNormalDirection == other.ActivePowerNormalDirection &&
                   ActivePowerReverseDirection == other.ActivePowerReverseDirection &&
                   LongTimeMeanValueOfActivePower == other.LongTimeMeanValueOfActivePower &&
                   LongTimeMeanValueOfApparentPower == other.LongTimeMeanValueOfApparentPower &&
                   LongTimeMeanValueOfReactivePower == other.LongTimeMeanValueOfReactivePower &&
                   ReactivePowerNormalDirection == other.ReactivePowerNormalDirection &&
                   ReactivePowerReverseDirection == other.ReactivePowerReverseDirection &&
                   ApparentPower == other.ApparentPower && OverFrequency == other.OverFrequency &&
                   UnderFrequency == other.UnderFrequency && Overload == other.Overload &&
                   OverloadGroundFault == other.OverloadGroundFault && OverloadNConductor == other.OverloadNConductor &&
                   PhaseUnbalanceCurrent == other.PhaseUnbalanceCurrent &&
                   LongTimeMeanValueOfCurrent == other.LongTimeMeanValueOfCurrent && Undervoltage == other.Undervoltage &&
                   PhaseUnbalanceVoltage == other.PhaseUnbalanceVoltage && Overvoltage == other.Overvoltage;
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

            return Equals((BreakerSetpointStatus) obj);
        }

        /// <summary>
        /// unchecked lets the repeated multiply by 397 wrap around instead of throwing in a checked
        /// build.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            unchecked
            {
                var hashCode = AnySetpoint.GetHashCode();
                hashCode = (hashCode * 397) ^ CosPhiCapacitive.GetHashCode();
                hashCode = (hashCode * 397) ^ CopPhiInductive.GetHashCode();
                hashCode = (hashCode * 397) ^ THDCurrent.GetHashCode();
                hashCode = (hashCode * 397) ^ THDVoltage.GetHashCode();
                hashCode = (hashCode * 397) ^ PeakFactor.GetHashCode();
                hashCode = (hashCode * 397) ^ FormFactor.GetHashCode();
                hashCode = (hashCode * 397) ^ ActivePowerNormalDirection.GetHashCode();
                hashCode = (hashCode * 397) ^ ActivePowerReverseDirection.GetHashCode();
                hashCode = (hashCode * 397) ^ LongTimeMeanValueOfActivePower.GetHashCode();
                hashCode = (hashCode * 397) ^ LongTimeMeanValueOfApparentPower.GetHashCode();
                hashCode = (hashCode * 397) ^ LongTimeMeanValueOfReactivePower.GetHashCode();
                hashCode = (hashCode * 397) ^ ReactivePowerNormalDirection.GetHashCode();
                hashCode = (hashCode * 397) ^ ReactivePowerReverseDirection.GetHashCode();
                hashCode = (hashCode * 397) ^ ApparentPower.GetHashCode();
                hashCode = (hashCode * 397) ^ OverFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ UnderFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ Overload.GetHashCode();
                hashCode = (hashCode * 397) ^ OverloadGroundFault.GetHashCode();
                hashCode = (hashCode * 397) ^ OverloadNConductor.GetHashCode();
                hashCode = (hashCode * 397) ^ PhaseUnbalanceCurrent.GetHashCode();
                hashCode = (hashCode * 397) ^ LongTimeMeanValueOfCurrent.GetHashCode();
                hashCode = (hashCode * 397) ^ Undervoltage.GetHashCode();
                hashCode = (hashCode * 397) ^ PhaseUnbalanceVoltage.GetHashCode();
                hashCode = (hashCode * 397) ^ Overvoltage.GetHashCode();
                return hashCode;
            }
            // ReSharper restore NonReadonlyMemberInGetHashCode
        }

        public static bool operator ==(BreakerSetpointStatus left, BreakerSetpointStatus right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(BreakerSetpointStatus left, BreakerSetpointStatus right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
