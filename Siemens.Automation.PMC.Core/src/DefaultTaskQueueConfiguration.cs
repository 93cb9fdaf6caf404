/*
 * Supplies fixed queue limits: 32 items for the logging threshold and 128 items for the reset
 * threshold.
 */
namespace Siemens.Automation.PMC.Core
{
    public class DefaultTaskQueueConfiguration : ITaskQueueConfiguration
    {
        int ITaskQueueConfiguration.MaxItemsLoggingThreshold
        {
            get { return 32; }
        }

        int ITaskQueueConfiguration.MaxItemsResetThreshold
        {
            get { return 128; }
        }
    }
}
