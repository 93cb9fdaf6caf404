/*
 * Adapts the shared archive data handler base to the IArchiveDataHandler interface for this device
 * type. The constructor gives the base a static logger and a list of extra archive data point
 * names. Init stores the device on the inherited Device property and returns this same instance,
 * so creation and initialisation can be chained. Create builds a new ArchiveDataFormat2 and fills
 * it from the given values through the base Fill. The remaining interface members each pass their
 * arguments straight to the matching base member and return its result unchanged.
 */
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC.Archive;
using System;
using System.Threading.Tasks;


namespace Siemens.Automation.PMC.Device.PAC2200.Archive
{
    public class ArchiveDataHandler : ArchiveDataHandlerPAC, IArchiveDataHandler
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(ArchiveDataHandler), "");

        /// <summary>
        /// These nine names go to the base constructor as additional archive data points. Each one
        /// equals a constant in ChannelName, so a name changed there must also be changed here.
        /// </summary>
        private static readonly string[] _additionalArchiveDataPointNames = new string[] {
                                            "Energy/Wh/Import/OnPeakTariff/Sum",
                                            "Energy/Wh/Import/OffPeakTariff/Sum",
                                            "Energy/Wh/Export/OnPeakTariff/Sum",
                                            "Energy/Wh/Export/OffPeakTariff/Sum",
                                            "Energy/varh/Import/OnPeakTariff/Sum",
                                            "Energy/varh/Import/OffPeakTariff/Sum",
                                            "Energy/varh/Export/OnPeakTariff/Sum",
                                            "Energy/varh/Export/OffPeakTariff/Sum",
                                            "Counter/Universal" };


        public ArchiveDataHandler() : base(_logger, _additionalArchiveDataPointNames)
        {
        }

        IArchiveDataHandler IArchiveDataHandler.Init(IDevice device)
        {
            Device = device;
            return this;
        }

        IArchiveData IArchiveDataHandler.Create(ArchiveValues values)
        {
            // The output format is fixed to ArchiveDataFormat2 here; only the filling of the
            // values is left to the base.
            return Fill(new ArchiveDataFormat2(), values);
        }

        string IArchiveDataHandler.GetDataId(IParameterSetItem item)
        {
            return GetDataId(item);
        }

        async Task<Core.Com.IPollable[]> IArchiveDataHandler.GetDataPointsAsync(Core.Archive.Archive archive, bool includeMinMax)
        {
            // ConfigureAwait(false) lets the awaited base call continue without returning to the
            // caller's synchronisation context.
            return await GetDataPointsAsync(archive, includeMinMax).ConfigureAwait(false);
        }

        string IArchiveDataHandler.GetDataPointName(IParameterSetItem item, Core.Archive.Archive archive)
        {
            return GetDataPointName(item, archive);
        }

        async Task<TimeSpan> IArchiveDataHandler.GetIntervalAsync(Core.Archive.Archive archive)
        {
            // The interval is not computed here; it comes from the base's property-based lookup
            // for the given archive.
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
