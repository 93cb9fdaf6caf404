/*
 * Configures the shared PAC archive data provider for this device by giving it a clock and the
 * names it reads for the two aggregation stages and the device time.
 */
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Device.PAC.Archive;
using NodaTime;

namespace Siemens.Automation.PMC.Device.PAC3220.Archive
{
    using Siemens.Automation.PMC.Device.PAC3220.ParameterSet;

    public class ArchiveDataProvider : ArchiveDataProviderPAC
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(ArchiveDataProvider));

        /// <summary>
        /// The base arguments are positional: first the two period-length property names, then the
        /// matching AG1 and AG2 channels, then the online date-time channel.
        /// </summary>
        public ArchiveDataProvider(IClock clock) : base(
            _logger,
            clock,
            PropertyName.AggregationStage1Periodlength,
            PropertyName.AggregationStage2Periodlength,
            ChannelName.ActrualTSPeriod_AG1,
            ChannelName.ActrualTSPeriod_AG2,
            ChannelName.DateTimeOnline_DateTime
        )
        {
        }
    }
}
