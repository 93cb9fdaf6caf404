namespace Siemens.Automation.PMC.Core
{
	/// <summary>
	///     Connection state of a device.
	/// </summary>
	public enum ConnectionState
	{
		/// <summary>
		///     The device is disconnected.
		/// </summary>
		Disconnected,

		/// <summary>
		///     Connecting is in progress.
		/// </summary>
		Connecting,

		/// <summary>
		///     Trying to reconnect.
		/// </summary>
		Reconnecting,
		/// <summary>
		///     The device is connected.
		/// </summary>
		Connected,

		/// <summary>
		///     The connection is broken.
		/// </summary>
		Broken,

		/// <summary>
		///     The connection attempt failed (Timeout)
		/// </summary>
		Failed,

		/// <summary>
		///     A disconnect is in progress.
		/// </summary>
		Disconnecting
	}
}
