/*
 * Thresholds on the count of queued items, for logging and for resetting.
 */
namespace Siemens.Automation.PMC.Core
{
	public interface ITaskQueueConfiguration
	{
		int MaxItemsLoggingThreshold { get; }

		int MaxItemsResetThreshold { get; }
	}
}
