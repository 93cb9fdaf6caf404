/*
 * Adapts a device's energy and universal-counter channels to the basic-energy archive record
 * format. One fixed list of nine channel names drives the whole class. GetDataPointsAsync resolves
 * those names to pollable channels on the device stored by Init. IsArchiveDataPoint and
 * GetDataPointName filter items against the list, and GetDataId maps each name to its record
 * field. Create fills a record from polled values. Init must run first, because GetDataPointsAsync
 * reads the Device it sets.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PAC3200.Archive
{
    public class ArchiveDataHandler : Core.Archive.ArchiveDataHandlerBase, IArchiveDataHandler
    {
        /// <summary>
        /// The nine channel names archived for this device. Their order sets the order of
        /// GetDataPointsAsync's result, and membership tests use exact ordinal comparison.
        /// </summary>
        private static readonly string[] _additionalArchiveDataPointNames = new[]
        {
                ParameterSet.ChannelName.Energy_Wh_Import_OnPeak_Sum,
                ParameterSet.ChannelName.Energy_Wh_Import_OffPeak_Sum,
                ParameterSet.ChannelName.Energy_Wh_Export_OnPeak_Sum,
                ParameterSet.ChannelName.Energy_Wh_Export_OffPeak_Sum,
                ParameterSet.ChannelName.Energy_varh_Import_OnPeak_Sum,
                ParameterSet.ChannelName.Energy_varh_Import_OffPeak_Sum,
                ParameterSet.ChannelName.Energy_varh_Export_OnPeak_Sum,
                ParameterSet.ChannelName.Energy_varh_Export_OffPeak_Sum,
                ParameterSet.ChannelName.Counter_Universal
        };

        //UID-ad8b1570-86f0-447b-99a9-dab119358d0b
        IArchiveDataHandler IArchiveDataHandler.Init(IDevice device)
        {
            // Device is the base-class property that GetDataPointsAsync later reads to fetch
            // channels. Returning this lets the caller chain calls after Init.
            Device = device;
            return this;
        }

        //UID-f72d0cff-aadf-4470-a513-fc3a56cb4ff8
        IArchiveData? IArchiveDataHandler.Create(ArchiveValues values)
        {
            // The record is built before the null check, so null values give a record with default
            // fields rather than null.
            var rec = new ArchiveDataFormatBasicEnergy();
            if (values != null)
            {
                // success starts false and is passed by reference through all nine IsValid calls.
                // Create returns null only if success is still false after the last read.
                var success = false;
                rec.active_energy_import_tariff1 = values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_Wh_Import_OnPeak_Sum).IsValid(ref success);
                rec.active_energy_import_tariff2 = values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_Wh_Import_OffPeak_Sum).IsValid(ref success);
                rec.active_energy_export_tariff1 = values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_Wh_Export_OnPeak_Sum).IsValid(ref success);
                rec.active_energy_export_tariff2 = values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_Wh_Export_OffPeak_Sum).IsValid(ref success);
                rec.reactive_energy_import_tariff1 = values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_varh_Import_OnPeak_Sum).IsValid(ref success);
                rec.reactive_energy_import_tariff2 = values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_varh_Import_OffPeak_Sum).IsValid(ref success);
                rec.reactive_energy_export_tariff1 = values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_varh_Export_OnPeak_Sum).IsValid(ref success);
                rec.reactive_energy_export_tariff2 = values.Values.Values.GetDoubleValue(ParameterSet.ChannelName.Energy_varh_Export_OffPeak_Sum).IsValid(ref success);
                // The universal counter is read as an unsigned integer, while the eight energy
                // values are read as doubles.
                rec.counter_universal1 = values.Values.Values.GetUIntValue(ParameterSet.ChannelName.Counter_Universal).IsValid(ref success);
                if (!success)
                {
                    return null;
                }
            }

            return rec;
        }

        //UID-5cdeb421-a08d-4f3f-87c8-f4be18d9936b
        string IArchiveDataHandler.GetDataId(IParameterSetItem? item)
        {
            // A null item or any unlisted name yields an empty string. nameof ties each id to a
            // record field name, so renaming a field changes the id.
            return item?.Name switch
            {
                ParameterSet.ChannelName.Energy_Wh_Import_OnPeak_Sum => nameof(ArchiveDataFormatBasicEnergy.active_energy_import_tariff1),
                ParameterSet.ChannelName.Energy_Wh_Import_OffPeak_Sum => nameof(ArchiveDataFormatBasicEnergy.active_energy_import_tariff2),
                ParameterSet.ChannelName.Energy_Wh_Export_OnPeak_Sum => nameof(ArchiveDataFormatBasicEnergy.active_energy_export_tariff1),
                ParameterSet.ChannelName.Energy_Wh_Export_OffPeak_Sum => nameof(ArchiveDataFormatBasicEnergy.active_energy_export_tariff2),
                ParameterSet.ChannelName.Energy_varh_Import_OnPeak_Sum => nameof(ArchiveDataFormatBasicEnergy.reactive_energy_import_tariff1),
                ParameterSet.ChannelName.Energy_varh_Import_OffPeak_Sum => nameof(ArchiveDataFormatBasicEnergy.reactive_energy_import_tariff2),
                ParameterSet.ChannelName.Energy_varh_Export_OnPeak_Sum => nameof(ArchiveDataFormatBasicEnergy.reactive_energy_export_tariff1),
                ParameterSet.ChannelName.Energy_varh_Export_OffPeak_Sum => nameof(ArchiveDataFormatBasicEnergy.reactive_energy_export_tariff2),
                ParameterSet.ChannelName.Counter_Universal => nameof(ArchiveDataFormatBasicEnergy.counter_universal1),
                _ => ""
            };
        }

        //UID-40815ea5-c089-4f54-b443-b3eae9b16740
        async Task<IPollable[]> IArchiveDataHandler.GetDataPointsAsync(Core.Archive.Archive archive, bool includeMinMax)
        {
            var channels = await Device.GetChannelsAsync().ConfigureAwait(false);
            // Gives one entry per listed name, in list order, each fetched from the device's
            // channel set as IPollable.
            return _additionalArchiveDataPointNames.Select(x => channels.Get<IPollable>(x)).ToArray();
        }

        //UID-376779fa-d5e3-48ac-a9d3-877314e9d2b3
        string IArchiveDataHandler.GetDataPointName(IParameterSetItem? item, Core.Archive.Archive archive)
        {
            // The null-forgiving operator only silences the compiler. The private
            // IsArchiveDataPoint returns false for null, so a null item gets an empty string
            // without being dereferenced.
            if (IsArchiveDataPoint(item!))
            {
                return item!.Name;
            }

            return "";
        }

        //UID-c36a5160-c13c-4cc1-9167-e55f760a2136
        async Task<TimeSpan> IArchiveDataHandler.GetIntervalAsync(Core.Archive.Archive archive)
        {
            // Uses the base class's interval for the given archive without change.
            return await base.GetIntervalAsync(archive).ConfigureAwait(false);
        }

        //UID-7e410ca3-caa6-4dab-9e8c-7fa4f9dba353
        ArchiveValueType IArchiveDataHandler.GetValueType(string dataPointName)
        {
            // Reports DataSet for every name, including names outside the archived list.
            return ArchiveValueType.DataSet;
        }

        //UID-98181b51-0ff2-47c3-9cce-278302bbbc64
        bool IArchiveDataHandler.IsArchiveDataPoint(IParameterSetItem? item)
        {
            return IsArchiveDataPoint(item);
        }

        private static bool IsArchiveDataPoint(IParameterSetItem? item)
        {
            if (item == null)
            {
                return false;
            }

            // Ordinal comparison means a name that differs only in letter case is not treated as
            // archived.
            return _additionalArchiveDataPointNames.Contains(item.Name, StringComparer.Ordinal);
        }
    }
}
