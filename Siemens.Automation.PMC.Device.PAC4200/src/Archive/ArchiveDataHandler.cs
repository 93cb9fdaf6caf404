/*
 * Adapts the shared PAC archive data handling to the PAC4200 through the IArchiveDataHandler
 * interface. The constructor hands the base class a logger and ten extra channel names. Init
 * stores the device in the inherited Device property and returns the same object. Every other
 * interface member forwards to an inherited method. The members are explicit implementations, so
 * they can be reached only through an IArchiveDataHandler reference.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC.Archive;

namespace Siemens.Automation.PMC.Device.PAC4200.Archive
{
    public class ArchiveDataHandler : ArchiveDataHandlerPAC, IArchiveDataHandler
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(ArchiveDataHandler));

        /// <summary>
        /// The eight on-peak and off-peak Wh and varh import and export sums, plus the two
        /// universal counters, passed to the base constructor as extra archive data points.
        /// </summary>
        private static readonly string[] _additionalArchiveDataPointNames =
        {
            ParameterSet.ChannelName.Energy_Wh_Import_OnPeakTariff_Sum,
            ParameterSet.ChannelName.Energy_Wh_Import_OffPeakTariff_Sum,
            ParameterSet.ChannelName.Energy_Wh_Export_OnPeakTariff_Sum,
            ParameterSet.ChannelName.Energy_Wh_Export_OffPeakTariff_Sum,
            ParameterSet.ChannelName.Energy_varh_Import_OnPeakTariff_Sum,
            ParameterSet.ChannelName.Energy_varh_Import_OffPeakTariff_Sum,
            ParameterSet.ChannelName.Energy_varh_Export_OnPeakTariff_Sum,
            ParameterSet.ChannelName.Energy_varh_Export_OffPeakTariff_Sum,
            ParameterSet.ChannelName.Counter_Universal1,
            ParameterSet.ChannelName.Counter_Universal2,
        };

        public ArchiveDataHandler() : base(_logger, _additionalArchiveDataPointNames)
        {
        }

        /// <summary>
        /// Returning this lets a caller construct and initialise the handler in one expression.
        /// </summary>
        IArchiveDataHandler IArchiveDataHandler.Init(IDevice device)
        {
            Device = device;
            return this;
        }

        /// <summary>
        /// Each call builds a new ArchiveDataFormat1 record and has the inherited Fill populate it
        /// from values.
        /// </summary>
        IArchiveData IArchiveDataHandler.Create(ArchiveValues values)
        {
            return Fill(new ArchiveDataFormat1(), values);
        }

        string IArchiveDataHandler.GetDataId(IParameterSetItem item)
        {
            return GetDataId(item);
        }

        /// <summary>
        /// ConfigureAwait(false) keeps the continuation from resuming on the caller's
        /// synchronization context.
        /// </summary>
        async Task<IPollable[]> IArchiveDataHandler.GetDataPointsAsync(Core.Archive.Archive archive, bool includeMinMax)
        {
            return await GetDataPointsAsync(archive, includeMinMax).ConfigureAwait(false);
        }

        string IArchiveDataHandler.GetDataPointName(IParameterSetItem item, Core.Archive.Archive archive)
        {
            return GetDataPointName(item, archive);
        }

        async Task<System.TimeSpan> IArchiveDataHandler.GetIntervalAsync(Core.Archive.Archive archive)
        {
            return await GetIntervalFromPropertyAsync(archive).ConfigureAwait(false);
        }

        ArchiveValueType IArchiveDataHandler.GetValueType(string dataPointName)
        {
            return GetValueType(dataPointName);
        }

        bool IArchiveDataHandler.IsArchiveDataPoint(IParameterSetItem item)
        {
            return IsArchiveDataPoint(item);
        }
    }
}
