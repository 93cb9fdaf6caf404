namespace Siemens.Automation.PMC.Core.Com
{
	/// <summary>
	///     Represents the status result after <see cref="IRuntime.StartAsync" />
	/// </summary>
	public enum ConnectResult
	{
		Undefined,
		Connected,
		Failed,
		Canceled,
		Timeout,

		AlreadyConnected = Connected,
		AdapterNotFound = Failed
	}
}
