/*
 * Names device actions as string constants; nameof makes each value equal to its field name, so
 * Ping holds the text "Ping".
 */
namespace Siemens.Automation.PMC.Core.Com
{
	/// <summary>
	/// Renaming a constant also changes its string value, so any stored or compared action name
	/// that uses the old text would stop matching.
	/// </summary>
	public static class DeviceActionName
	{
		public const string Default = nameof(Default);
		public const string ChangeConnection = nameof(ChangeConnection);
		public const string CheckPasswordState = nameof(CheckPasswordState);
		public const string ChangeName = nameof(ChangeName);
		public const string ChangePin = nameof(ChangePin);

		public const string Ping = nameof(Ping);

		public const string ReadAllParameters = nameof(ReadAllParameters);
		public const string ReadParameters = nameof(ReadParameters);
		public const string ReadMessageLog = nameof(ReadMessageLog);
		public const string Reset = nameof(Reset);

		public const string SendModbusPdu = nameof(SendModbusPdu);
		public const string SetBlinkingMode = nameof(SetBlinkingMode);
		public const string SetDateTime = nameof(SetDateTime);
		public const string StartArchiveService = nameof(StartArchiveService);
		public const string StopArchiveService = nameof(StopArchiveService);
		public const string StartDeviceMonitoringService = nameof(StartDeviceMonitoringService);
		public const string StopDeviceMonitoringService = nameof(StopDeviceMonitoringService);
		public const string TripTest = nameof(TripTest);

		public const string UploadConfiguration = nameof(UploadConfiguration);
		public const string UpdateFirmware = nameof(UpdateFirmware);

		/// <summary>
		/// Entries are grouped by initial letter; ResetEnergyCounters sits outside its R group but
		/// works the same, since order does not affect a const value.
		/// </summary>
		public const string WriteParameters = nameof(WriteParameters);
		public const string ResetEnergyCounters = nameof(ResetEnergyCounters);
	}
}
