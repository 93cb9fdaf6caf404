/*
 * Specialises the shared PAC archive data provider for the PAC4200. It hands the base class a
 * clock, the two aggregation period-length property names, the two actual-period channels and the
 * online date-time channel.
 */
using NodaTime;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Device.PAC.Archive;

namespace Siemens.Automation.PMC.Device.PAC4200.Archive
{
    public class ArchiveDataProvider : ArchiveDataProviderPAC
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(ArchiveDataProvider));

        /// <summary>
        /// The base constructor takes these names by position, so stage 1 comes before stage 2 in
        /// both pairs.
        /// </summary>
        public ArchiveDataProvider(IClock clock) : base(_logger, clock,
            ParameterSet.PropertyName.AggregationStage1Periodlength,
            ParameterSet.PropertyName.AggregationStage2Periodlength,
            ParameterSet.ChannelName.ActrualTSPeriod_AG1,
            ParameterSet.ChannelName.ActrualTSPeriod_AG2,
            ParameterSet.ChannelName.DateTimeOnline_DateTime)
        {
        }
    }
}
