/*
 * Trip causes stored in one byte. Codes 0 to 23 are distinct causes, the alias group reuses those
 * values, and 24 to 28 add causes that have no earlier code.
 */
namespace Siemens.Automation.PMC.Device.Breaker
{
	public enum ReleaseReason : byte
	{
		/// <summary>
		/// NoRelease and its aliases None, NoError and NoFault share the zero value. Any other
		/// value sets BreakerStatus.TrippedMessage and adds the release bit to status-text keys.
		/// </summary>
		NoRelease = 0,
		LongtimeRelease = 1,
		InstantaneousRelease = 2,
		ShorttimeRelease = 3,
		EarthFault = 4,
		ExtendedProtection = 5,
		OvercurrentInNWire = 6,
		NoDeviceInformation = 7,
		TestButton = 8,
		DirectedShortTimeRelease = 9,
		ResidualCurrent = 10,
		ReversePowerDirection = 11,
		OverVoltage = 12,
		UnderVoltage = 13,
		OverFrequency = 14,
		UnderFrequency = 15,
		VoltageAsymmetry = 16,
		CurrentAsymmetry = 17,
		PhaseRotation = 18,
		OverTHDCurrent = 19,
		OverTHDVoltage = 20,
		ForwardPower = 21,
		ReversePower = 22,
		TechnicalError = 23,

		// Names the callers use for the same causes.
		None = NoRelease,
		NoError = NoRelease,
		NoFault = NoRelease,
		/// <summary>
		/// Aliases compare equal to their targets, so Overload == LongtimeRelease is true, and
		/// ToString may return either name for the shared value.
		/// </summary>
		Overload = LongtimeRelease,
		Instantaneous = InstantaneousRelease,
		Short = ShorttimeRelease,
		ShortTime = ShorttimeRelease,
		GroundFault = EarthFault,
		PhaseUnbalanceN = OvercurrentInNWire,
		RCD = ResidualCurrent,
		ExtTripOV = OverVoltage,
		ExtTripUV = UnderVoltage,
		ExtTripOF = OverFrequency,
		ExtTripFU = UnderFrequency,
		ExtTripVoltage = VoltageAsymmetry,
		ExtTripCurrent = CurrentAsymmetry,
		ExtTripPR = PhaseRotation,
		ExtTripOTC = OverTHDCurrent,
		ExtTripOTV = OverTHDVoltage,
		ExtTripFP = ForwardPower,
		ExtTripRP = ReversePower,
		RP = ReversePowerDirection,
		DifferentialProtection = ExtendedProtection,

		// Causes the callers name that no member above stands for.
		Other = 24,
		Undefined = 25,
		Manual = 26,
		Ssp = 27,
		NEC = 28
	}
}
