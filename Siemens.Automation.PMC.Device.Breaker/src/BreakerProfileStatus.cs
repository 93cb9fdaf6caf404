/*
 * Holds one decoded breaker status snapshot as flags and enum fields, with value equality over all
 * twelve properties. Equals, GetHashCode and the operators all rest on the same property list, so
 * a new property must be added to both Equals and GetHashCode to keep equal objects hashing alike.
 */
using System;

namespace Siemens.Automation.PMC.Device.Breaker
{
	public class BreakerProfileStatus : IEquatable<BreakerProfileStatus>
	{
		/*
		Wert Bedeutung 
		0 das Bit ist nicht gesetzt. Es ist kein Setpoint aktiviert 
		1 das Bit ist gesetzt. Mindestens ein Setpoint ist aktiviert 	
		*/
		public bool SetpointActivated { get; set; }

		/*
		Wert Bedeutung 
		0 Das Bit ist nicht gesetzt. Es liegt keine Warnung vor 
		1 Das Bit ist gesetzt. Warnung 
		*/
		public bool Warning { get; set; }

		public bool WriteProtectionActivated { get; set; }
		public bool Input0 { get; set; }

		public ReleaseReason ReleaseReason { get; set; }
		public bool LoadRejection { get; set; }
		public PositionOfCircuitBreaker PositionOfCircuitBreaker { get; set; }
		public StateOfCircuitBreaker StateOfCircuitBreaker { get; set; }
		public bool ReadyToSwitchOn { get; set; }
		public bool UndervoltageRelease { get; set; }
		public bool SpringLoaded { get; set; }

		public bool OverloadWarning { get; set; }

		/// <summary>
		/// A null argument is never equal, and the same reference short-circuits to true before any
		/// property is compared.
		/// </summary>
		public bool Equals(BreakerProfileStatus other)
		{
			if (ReferenceEquals(other, null))
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return SetpointActivated == other.SetpointActivated
				&& Warning == other.Warning
				&& WriteProtectionActivated == other.WriteProtectionActivated
				&& Input0 == other.Input0
				&& ReleaseReason == other.ReleaseReason
				&& LoadRejection == other.LoadRejection
				&& PositionOfCircuitBreaker == other.PositionOfCircuitBreaker
				&& StateOfCircuitBreaker == other.StateOfCircuitBreaker
				&& ReadyToSwitchOn == other.ReadyToSwitchOn
				&& UndervoltageRelease == other.UndervoltageRelease
				&& SpringLoaded == other.SpringLoaded
				&& OverloadWarning == other.OverloadWarning;
		}

		/// <summary>
		/// Requires the exact same runtime type, so a derived-class instance never equals a base
		/// instance even when all properties match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((BreakerProfileStatus)obj);
		}

		/// <summary>
		/// Folds the properties with multiply-by-397 and XOR. Unchecked lets the multiplication
		/// wrap on overflow instead of throwing, and the enums are cast to int so their numeric
		/// codes feed in.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = SetpointActivated.GetHashCode();
				hashCode = (hashCode * 397) ^ Warning.GetHashCode();
				hashCode = (hashCode * 397) ^ WriteProtectionActivated.GetHashCode();
				hashCode = (hashCode * 397) ^ Input0.GetHashCode();
				hashCode = (hashCode * 397) ^ (int)ReleaseReason;
				hashCode = (hashCode * 397) ^ LoadRejection.GetHashCode();
				hashCode = (hashCode * 397) ^ (int)PositionOfCircuitBreaker;
				hashCode = (hashCode * 397) ^ (int)StateOfCircuitBreaker;
				hashCode = (hashCode * 397) ^ ReadyToSwitchOn.GetHashCode();
				hashCode = (hashCode * 397) ^ UndervoltageRelease.GetHashCode();
				hashCode = (hashCode * 397) ^ SpringLoaded.GetHashCode();
				hashCode = (hashCode * 397) ^ OverloadWarning.GetHashCode();
				return hashCode;
			}
		}

		/// <summary>
		/// Routes through static object.Equals, which returns true for two nulls, false when only
		/// one side is null, and otherwise calls the virtual Equals(object).
		/// </summary>
		public static bool operator ==(BreakerProfileStatus left, BreakerProfileStatus right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(BreakerProfileStatus left, BreakerProfileStatus right)
		{
			return !Equals(left, right);
		}
	}
}
