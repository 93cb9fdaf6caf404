namespace Siemens.Automation.PMC.Device.Breaker
{
	/// <summary>
	/// Two-bit switching state; Tripped is separate from Off.
	/// </summary>
	public enum StateOfCircuitBreaker : byte
	{
		Init = 0b00,
		Off = 0b01,
		On = 0b10,
		Tripped = 0b11,

		Unknown = Init,
		CharginDisCharging = Off,
		ChargingCharged = On,
		TrippingIntentional = Tripped,
		NotReady = Init,
		ReadyToSwitchOn = Off,

		// States the app's status texts and images name that no two-bit state decodes to.
		Transitional = 0b100,
		DevelopingFault,
		CloseAfterError,
		TrippedOverloadLongtime,
		TrippedShortCircuitShorttime
	}
}
