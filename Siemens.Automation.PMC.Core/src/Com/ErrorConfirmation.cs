/*
 * Answers to an error; ReconnectAttempt is Retry by another name.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	public enum ErrorConfirmation
	{
		None,
		Cancel,
		Retry,
		ReconnectAttempt = Retry
	}
}
