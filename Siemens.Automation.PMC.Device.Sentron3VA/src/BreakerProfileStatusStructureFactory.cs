/*
 * Turns the raw bytes of a breaker profile status into a BreakerProfileStatus structure. Single
 * flags are read with ToBool. The release reason, breaker position and breaker state are multi-bit
 * fields read with ToByteFromBits and cast to their enums. Invalid bytes give default(T).
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public class BreakerProfileStatusStructureFactory : IStructureFactory
	{
		private readonly BigEndianByteArray _bytes;

		public BreakerProfileStatusStructureFactory(BigEndianByteArray bytes)
			=> _bytes = bytes;

		/// <summary>
		/// The result is cast with "as T", so asking for any T other than BreakerProfileStatus
		/// yields null, just as invalid bytes do.
		/// </summary>
		T IStructureFactory.Get<T>()
			=> !_bytes.IsValid()
				? default(T)
				: new BreakerProfileStatus
				{
					SetpointActivated = _bytes.ToBool(1, 0),
					Warning = _bytes.ToBool(1, 1),
					WriteProtectionActivated = _bytes.ToBool(1, 2),
					Input0 = _bytes.ToBool(1, 3),
					ReleaseReason = (ReleaseReason)_bytes.ToByteFromBits(0, 2, 4, 3),
					LoadRejection = _bytes.ToBool(1, 7),
					PositionOfCircuitBreaker = (PositionOfCircuitBreaker)_bytes.ToByteFromBits(0, 2, 8, 2),
					StateOfCircuitBreaker = (StateOfCircuitBreaker)_bytes.ToByteFromBits(0, 2, 10, 2),
					ReadyToSwitchOn = _bytes.ToBool(0, 4),
					UndervoltageRelease = _bytes.ToBool(0, 5),
					SpringLoaded = _bytes.ToBool(0, 6),
					OverloadWarning = _bytes.ToBool(0, 7)
				} as T;
	}
}
