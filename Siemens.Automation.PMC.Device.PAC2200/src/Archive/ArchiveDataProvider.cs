/*
 * Configures the shared archive data provider for this device type by passing the base a logger,
 * the clock and five parameter names.
 */
using Siemens.Automation.PMC.Device.PAC.Archive;

namespace Siemens.Automation.PMC.Device.PAC2200.Archive
{
    public class ArchiveDataProvider : ArchiveDataProviderPAC
    {
        private static readonly Core.Logging.ILog _logger = Core.Logging.Log.GetLogger(typeof(ArchiveDataProvider), "");

        /// <summary>
        /// These five strings match constants in PropertyName and ChannelName, so a change there
        /// must be mirrored here.
        /// </summary>
        public ArchiveDataProvider(NodaTime.IClock clock) : base(_logger, clock,
            "AggregationStage1Periodlength",
            "AggregationStage2Periodlength",
            "ActrualTSPeriod/AG1",
            "ActrualTSPeriod/AG2",
            "DateTimeOnline/DateTime")
        {

        }
    }
}
