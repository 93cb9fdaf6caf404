/*
 * Reasons a device can fail validation; Undefined is the zero default.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	public enum DeviceValidationError
	{
		Undefined,
		UnknownDeviceType,
		UnknownOrderNumber,
		UnknownFirmwareVersion,
		DeviceInBootloaderMode,
		SerialNumberMismatch,
		DeviceNotInConnectedState
	}
}
