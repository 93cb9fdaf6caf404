/*
 * Adapts the shared PAC archive handler to the archive-handler interface for this device. Each
 * explicit interface member forwards to a base-class member, so the real work stays in the base
 * and this class only supplies device-specific settings. The constructor gives the base a logger
 * and nine extra tariff-energy and counter channel names to treat as archive data points. Init
 * stores the device in the inherited Device property and returns this same instance, so calls can
 * be chained. Create builds each record in ArchiveDataFormat4.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC.Archive;

namespace Siemens.Automation.PMC.Device.PAC3220.Archive
{
    using Siemens.Automation.PMC.Device.PAC3220.ParameterSet;
    using Archive = Siemens.Automation.PMC.Core.Archive.Archive;

    public class ArchiveDataHandler : ArchiveDataHandlerPAC, IArchiveDataHandler
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(ArchiveDataHandler));

        /// <summary>
        /// Nine channel names handed to the base constructor as additional archive data points. The
        /// array is static, so every instance shares it.
        /// </summary>
        private static readonly string[] _additionalArchiveDataPointNames = {
            ChannelName.Energy_Wh_Import_OnPeakTariff_Sum,
            ChannelName.Energy_Wh_Import_OffPeakTariff_Sum,
            ChannelName.Energy_Wh_Export_OnPeakTariff_Sum,
            ChannelName.Energy_Wh_Export_OffPeakTariff_Sum,
            ChannelName.Energy_varh_Import_OnPeakTariff_Sum,
            ChannelName.Energy_varh_Import_OffPeakTariff_Sum,
            ChannelName.Energy_varh_Export_OnPeakTariff_Sum,
            ChannelName.Energy_varh_Export_OffPeakTariff_Sum,
            ChannelName.Counter_Universal,
        };

        public ArchiveDataHandler() : base(_logger, _additionalArchiveDataPointNames)
        {
        }

        IArchiveDataHandler IArchiveDataHandler.Init(IDevice device)
        {
            // Init only records the device. It returns the same object rather than a new handler.
            Device = device;
            return this;
        }

        IArchiveData IArchiveDataHandler.Create(ArchiveValues values)
        {
            // Each call builds a fresh ArchiveDataFormat4 and lets the base Fill copy the given
            // values into it.
            return Fill(new ArchiveDataFormat4(), values);
        }

        string IArchiveDataHandler.GetDataId(IParameterSetItem item)
        {
            return GetDataId(item);
        }
        
        async Task<IPollable[]> IArchiveDataHandler.GetDataPointsAsync(Archive archive, bool includeMinMax)
        {
            // ConfigureAwait(false) lets the continuation resume without returning to the caller's
            // synchronization context.
            return await GetDataPointsAsync(archive, includeMinMax).ConfigureAwait(false);
        }

        string IArchiveDataHandler.GetDataPointName(IParameterSetItem item, Archive archive)
        {
            return GetDataPointName(item, archive);
        }

        async Task<System.TimeSpan> IArchiveDataHandler.GetIntervalAsync(Archive archive)
        {
            // The interval is taken from the base's property-based lookup and not computed here.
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
