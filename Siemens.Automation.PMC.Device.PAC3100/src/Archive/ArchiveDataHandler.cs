/*
 * Exposes four energy channels to the archive framework: active and reactive energy, each for
 * import and export. Init stores the device, and GetDataPointsAsync later uses that device to look
 * up the channels, so Init must run first. Create copies the four channel readings into one
 * basic-energy record, and GetDataId maps each channel to the record field it fills. The static
 * name list drives both the data point lookup and the membership check.
 */
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PAC3100.Archive
{
    public class ArchiveDataHandler : ArchiveDataHandlerBase, IArchiveDataHandler
    {
        /// <summary>
        /// The order of this list sets the order of the points returned by GetDataPointsAsync.
        /// </summary>
        private static readonly string[] _additionalArchiveDataPointNames = new string[]
        {
            ParameterSet.ChannelName.Energy_Wh_Import,
            ParameterSet.ChannelName.Energy_Wh_Export,
            ParameterSet.ChannelName.Energy_varh_Import,
            ParameterSet.ChannelName.Energy_varh_Export,
        };

        IArchiveDataHandler IArchiveDataHandler.Init(IDevice device)
        {
            Device = device;

            return this;
        }

        IArchiveData IArchiveDataHandler.Create(ArchiveValues values)
        {
            var v = new ArchiveDataFormatBasicEnergy();

            if (values != null)
            {
                // isSuccess starts false and is passed by reference to each IsValid call. The
                // record is returned only if isSuccess is true after all four reads; otherwise the
                // result is null.
                var isSuccess = false;

                // double.NaN is passed as the fallback argument to each channel lookup.
                v.active_energy_import_tariff1 = Convert.ToDouble(values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_Wh_Import, null, double.NaN)).IsValid(ref isSuccess);
                v.active_energy_export_tariff1 = Convert.ToDouble(values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_Wh_Export, null, double.NaN)).IsValid(ref isSuccess);

                v.reactive_energy_import_tariff1 = Convert.ToDouble(values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_varh_Import, null, double.NaN)).IsValid(ref isSuccess);
                v.reactive_energy_export_tariff1 = Convert.ToDouble(values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_varh_Export, null, double.NaN)).IsValid(ref isSuccess);

                return isSuccess ? v : null;
            }

            // A null input still yields an empty record, not null.
            return v;
        }

        string IArchiveDataHandler.GetDataId(IParameterSetItem item)
        {
            // A null item falls through ?. to the default branch and gets an empty string. The
            // returned strings match the field names set in Create.
            switch (item?.Name)
            {
                case ParameterSet.ChannelName.Energy_Wh_Import:
                    return "active_energy_import_tariff1";

                case ParameterSet.ChannelName.Energy_Wh_Export:
                    return "active_energy_export_tariff1";

                case ParameterSet.ChannelName.Energy_varh_Import:
                    return "reactive_energy_import_tariff1";

                case ParameterSet.ChannelName.Energy_varh_Export:
                    return "reactive_energy_export_tariff1";

                default:
                    return "";
            }
        }

        async Task<IPollable[]> IArchiveDataHandler.GetDataPointsAsync(Siemens.Automation.PMC.Core.Archive.Archive archive, bool includeMinMax)
        {
            // Casts the Device stored by Init. Neither archive nor includeMinMax affects the
            // result.
            var channels = await ((IParameterSetContainer)Device).GetChannelsAsync().ConfigureAwait(false);

            return _additionalArchiveDataPointNames.Select(x => channels.Get<IPollable>(x)).ToArray();
        }

        string IArchiveDataHandler.GetDataPointName(IParameterSetItem item, Siemens.Automation.PMC.Core.Archive.Archive archive)
        {
            if (IsArchiveDataPoint(item))
            {
                return item.Name;
            }

            return "";
        }

        async Task<TimeSpan> IArchiveDataHandler.GetIntervalAsync(Siemens.Automation.PMC.Core.Archive.Archive archive)
        {
            return await base.GetIntervalAsync(archive).ConfigureAwait(false);
        }

        ArchiveValueType IArchiveDataHandler.GetValueType(string dataPointName)
        {
            // Every name, whether archived or not, is reported as VALUE.
            return ArchiveValueType.VALUE;
        }

        bool IArchiveDataHandler.IsArchiveDataPoint(IParameterSetItem item)
        {
            return IsArchiveDataPoint(item);
        }

        private static bool IsArchiveDataPoint(IParameterSetItem item)
        {
            if (item == null)
            {
                return false;
            }

            // The comparison is ordinal, so a name must match exactly, including case.
            return _additionalArchiveDataPointNames.Contains(item.Name, StringComparer.Ordinal);
        }
    }
}
