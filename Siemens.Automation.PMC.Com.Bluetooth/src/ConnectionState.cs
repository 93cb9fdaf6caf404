/*
 * Connection outcomes from the Bluetooth implementation's connect and pair calls; the last two
 * members reuse Connected's value.
 */
namespace Siemens.Automation.PMC.Com.Bluetooth
{
	public enum ConnectionState
	{
		Disconnected,
		Disconnecting,
		Connecting,
		Connected,
		Pairing,
		Failed,
		DeviceTypeMismatch,
		Authenticated = Connected,
		Paired = Connected
	}
}
