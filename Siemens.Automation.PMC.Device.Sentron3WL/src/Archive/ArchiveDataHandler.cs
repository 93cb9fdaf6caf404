/*
 * Turns four tariff-1 energy channels of a device into archive records. Init stores the device,
 * and GetDataPointsAsync needs it, so Init must run first. GetDataPointsAsync looks up the
 * channels listed in the shared static name array and keeps the visible ones. Create reads the
 * same four channels from a value snapshot and copies each good-quality reading into a basic
 * energy record. GetDataId maps a channel to its record field id, and IsArchiveDataPoint uses the
 * same array to decide which items belong to this archive.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;
using NodaTime;

namespace Siemens.Automation.PMC.Device.Sentron3WL.Archive
{
    public class ArchiveDataHandler : ArchiveDataHandlerBase, IArchiveDataHandler
    {
        /// <summary>
        /// This list is the one set of archived channel names. GetDataPointsAsync resolves these
        /// names in this order. IsArchiveDataPoint matches names against it, so adding a channel
        /// here also needs a GetDataId case and a Create branch.
        /// </summary>
        private static readonly string[] _additionalArchiveDataPointNames = new string[]
        {
            ChannelName.ActiveEnergyImportTariff1,
            ChannelName.ActiveEnergyExportTariff1,
            ChannelName.ReactiveEnergyImportTariff1,
            ChannelName.ReactiveEnergyExportTariff1, 
        };

        #region IArchiveDataHandler Members

        /// <summary>
        /// Sets the Device used later by GetDataPointsAsync and returns this same instance, so a
        /// caller can chain the call.
        /// </summary>
        IArchiveDataHandler IArchiveDataHandler.Init(IDevice device)
        {
            this.Device = device;
            return this;
        }

        /// <summary>
        /// If values is null, this returns an empty record instead of null. If values is not null
        /// and none of the four channels has Good quality, it returns null.
        /// </summary>
        IArchiveData IArchiveDataHandler.Create(ArchiveValues values)
        {
            ArchiveDataFormatBasicEnergy data = new ArchiveDataFormatBasicEnergy();

            if (values != null)
            {
                var ActiveEnergyImportTariff1 = values.Values.Values.GetValue(ChannelName.ActiveEnergyImportTariff1, CultureInfo.InvariantCulture, DateTimeZone.Utc);
                var ActiveEnergyExportTariff1 = values.Values.Values.GetValue(ChannelName.ActiveEnergyExportTariff1, CultureInfo.InvariantCulture, DateTimeZone.Utc);
                var ReactiveEnergyImportTariff1 = values.Values.Values.GetValue(ChannelName.ReactiveEnergyImportTariff1, CultureInfo.InvariantCulture, DateTimeZone.Utc);
                var ReactiveEnergyExportTariff1 = values.Values.Values.GetValue(ChannelName.ReactiveEnergyExportTariff1, CultureInfo.InvariantCulture, DateTimeZone.Utc);

                
                // Becomes true once any channel is Good. For example, if only the export channel
                // is Good, the record carries just active_energy_export_tariff1 and the other
                // fields keep their defaults.
                var hasAnyValue = false;
                if (ActiveEnergyImportTariff1.Quality == ValueQuality.Good)
                {
                    // The raw value is converted with the invariant culture, so the result does
                    // not depend on the host locale. A value that cannot be converted throws here
                    // instead of being skipped.
                    data.active_energy_import_tariff1 = Convert.ToDouble(ActiveEnergyImportTariff1.RawValue, CultureInfo.InvariantCulture);
                    hasAnyValue = true;
                }


                if (ActiveEnergyExportTariff1.Quality == ValueQuality.Good)
                {
                    data.active_energy_export_tariff1 = Convert.ToDouble(ActiveEnergyExportTariff1.RawValue, CultureInfo.InvariantCulture);
                    hasAnyValue = true;
                }

                if (ReactiveEnergyImportTariff1.Quality == ValueQuality.Good)
                {
                    data.reactive_energy_import_tariff1 = Convert.ToDouble(ReactiveEnergyImportTariff1.RawValue, CultureInfo.InvariantCulture);
                    hasAnyValue = true;
                }

                if (ReactiveEnergyExportTariff1.Quality == ValueQuality.Good)
                {
                    data.reactive_energy_export_tariff1 = Convert.ToDouble(ReactiveEnergyExportTariff1.RawValue, CultureInfo.InvariantCulture);
                    hasAnyValue = true;
                }

                // A record with nothing usable is dropped by returning null rather than an empty
                // record.
                if (!hasAnyValue)
                {
                    return null;
                }
            }

            return data;
        }

        /// <summary>
        /// Each id returned here equals the name of the matching field that Create fills. A null
        /// item or a name that is not listed gives the empty string.
        /// </summary>
        string IArchiveDataHandler.GetDataId(IParameterSetItem item)
        {
            switch (item?.Name)
            {
                case ChannelName.ActiveEnergyImportTariff1:
                    return "active_energy_import_tariff1";
                case ChannelName.ActiveEnergyExportTariff1:
                    return "active_energy_export_tariff1";
                case ChannelName.ReactiveEnergyImportTariff1:
                    return "reactive_energy_import_tariff1";
                case ChannelName.ReactiveEnergyExportTariff1:
                    return "reactive_energy_export_tariff1";
            }

            return "";
        }

        /// <summary>
        /// Resolves each archived name to its pollable channel and filters the channels by awaiting
        /// IsVisibleAsync for each one. Hidden channels are left out of the returned array.
        /// </summary>
        async Task<IPollable[]> IArchiveDataHandler.GetDataPointsAsync(Core.Archive.Archive archive, bool includeMinMax)
        {
            var channels = await this.Device.GetChannelsAsync().ConfigureAwait(false);
            return (await _additionalArchiveDataPointNames
                .Select(x => channels.Get<IPollable>(x))
                .WhereAsync(async x => await x.IsVisibleAsync().ConfigureAwait(false)).ConfigureAwait(false)).ToArray();
        }
        
        /// <summary>
        /// For an archived item the data point name is the channel name itself. Any other item gets
        /// the empty string.
        /// </summary>
        string IArchiveDataHandler.GetDataPointName(IParameterSetItem item, Core.Archive.Archive archive)
        {
            if (IsArchiveDataPoint(item))
            {
                return item.Name;
            }

            return "";
        }

        async Task<TimeSpan> IArchiveDataHandler.GetIntervalAsync(Core.Archive.Archive archive)
            => await base.GetIntervalAsync(archive).ConfigureAwait(false);

        /// <summary>
        /// Every data point is reported as cumulative, whatever its name.
        /// </summary>
        ArchiveValueType IArchiveDataHandler.GetValueType(string dataPointName) => ArchiveValueType.Cumulative;

        bool IArchiveDataHandler.IsArchiveDataPoint(Siemens.Automation.PMC.Core.ParameterSet.IParameterSetItem item)
            => IsArchiveDataPoint(item);

        /// <summary>
        /// A null item returns false. The name match is ordinal, so it is case-sensitive:
        /// "activeenergyimporttariff1" would not match.
        /// </summary>
        private static bool IsArchiveDataPoint(Siemens.Automation.PMC.Core.ParameterSet.IParameterSetItem item)
        {
            if (item == null)
            {
                return false;
            }

            return _additionalArchiveDataPointNames
                .Contains(item.Name, StringComparer.Ordinal);
        }

        #endregion
    }
}
