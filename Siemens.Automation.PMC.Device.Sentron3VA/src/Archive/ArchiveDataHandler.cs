/*
 * Builds a basic-energy archive record from four energy channels named in a fixed list. Init must
 * run first because GetDataPointsAsync reads the stored Device. GetDataPointsAsync returns only
 * the channels from that list that report themselves visible. IsArchiveDataPoint, GetDataPointName
 * and GetDataId translate a parameter-set item name into its data point name and its record field
 * name. Create reads the same four names from polled values and fills each field whose quality is
 * Ok. Every point is archived as a difference, and the interval comes from the base class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Archive
{
  public class ArchiveDataHandler : ArchiveDataHandlerBase, IArchiveDataHandler
  {
    /// <summary>
    /// The single list used both to select the polled channels and to test membership; adding a
    /// name here also needs matching cases in Create and GetDataId.
    /// </summary>
    private static readonly string[] _additionalArchiveDataPointNames = new[] { "EA_IMPORT", "EA_EXPORT", "ER_IMPORT", "ER_EXPORT" };
    /// <summary>
    /// Stores the device for GetDataPointsAsync and returns this instance so the call can be
    /// chained.
    /// </summary>
    IArchiveDataHandler IArchiveDataHandler.Init(Siemens.Automation.PMC.Core.Project.IDevice device)
    {
      Device = device;
      return this;
    }

    /// <summary>
    /// A null values argument yields an empty record, not null. Non-null values where no channel is
    /// Ok yield null. For example, if only EA_IMPORT is Ok, the record has only
    /// active_energy_import_tariff1 set and the other fields keep their defaults. Raw values are
    /// converted with the invariant culture.
    /// </summary>
    IArchiveData IArchiveDataHandler.Create(ArchiveValues values)
    {
      ArchiveDataFormatBasicEnergy dataFormatBasicEnergy = new ArchiveDataFormatBasicEnergy();
      if (values != null)
      {
        ChannelValue channelValue1 = values.Values.Values.GetValue("EA_IMPORT", CultureInfo.InvariantCulture, DateTimeZone.Utc);
        ChannelValue channelValue2 = values.Values.Values.GetValue("EA_EXPORT", CultureInfo.InvariantCulture, DateTimeZone.Utc);
        ChannelValue channelValue3 = values.Values.Values.GetValue("ER_IMPORT", CultureInfo.InvariantCulture, DateTimeZone.Utc);
        ChannelValue channelValue4 = values.Values.Values.GetValue("ER_EXPORT", CultureInfo.InvariantCulture, DateTimeZone.Utc);
        // Set once any field has been filled; it decides between returning the record and
        // returning null.
        bool flag = false;
        if (channelValue1.Quality == ValueQuality.Ok)
        {
          dataFormatBasicEnergy.active_energy_import_tariff1 = Convert.ToDouble(channelValue1.RawValue, (IFormatProvider) CultureInfo.InvariantCulture);
          flag = true;
        }
        if (channelValue2.Quality == ValueQuality.Ok)
        {
          dataFormatBasicEnergy.active_energy_export_tariff1 = Convert.ToDouble(channelValue2.RawValue, (IFormatProvider) CultureInfo.InvariantCulture);
          flag = true;
        }
        if (channelValue3.Quality == ValueQuality.Ok)
        {
          dataFormatBasicEnergy.reactive_energy_import_tariff1 = Convert.ToDouble(channelValue3.RawValue, (IFormatProvider) CultureInfo.InvariantCulture);
          flag = true;
        }
        if (channelValue4.Quality == ValueQuality.Ok)
        {
          dataFormatBasicEnergy.reactive_energy_export_tariff1 = Convert.ToDouble(channelValue4.RawValue, (IFormatProvider) CultureInfo.InvariantCulture);
          flag = true;
        }
        if (!flag)
          return (IArchiveData) null;
      }
      return (IArchiveData) dataFormatBasicEnergy;
    }

    /// <summary>
    /// A null item or any name outside the four known ones maps to an empty string.
    /// </summary>
    string IArchiveDataHandler.GetDataId(IParameterSetItem item)
    {
      switch (item?.Name)
      {
        case "EA_IMPORT":
          return "active_energy_import_tariff1";
        case "EA_EXPORT":
          return "active_energy_export_tariff1";
        case "ER_IMPORT":
          return "reactive_energy_import_tariff1";
        case "ER_EXPORT":
          return "reactive_energy_export_tariff1";
      }
      return "";
    }

    /// <summary>
    /// Looks each name up in the device's channels, then filters them asynchronously by visibility,
    /// so hidden channels are never polled for the archive.
    /// </summary>
    async Task<IPollable[]> IArchiveDataHandler.GetDataPointsAsync(Core.Archive.Archive archive, bool includeMinMax)
    {
      var channels = await Device.GetChannelsAsync().ConfigureAwait(false);
      return (await _additionalArchiveDataPointNames
        .Select(x => channels.Get<IPollable>(x))
        .WhereAsync(async x => await x.IsVisibleAsync().ConfigureAwait(false))
        .ConfigureAwait(false)).ToArray();
    }

    /// <summary>
    /// Returns the item's own name for the four archived names and an empty string for everything
    /// else.
    /// </summary>
    string IArchiveDataHandler.GetDataPointName(IParameterSetItem item, Core.Archive.Archive archive)
    {
      return !IsArchiveDataPoint(item) ? "" : item.Name;
    }

    async Task<TimeSpan> IArchiveDataHandler.GetIntervalAsync(Core.Archive.Archive archive)
    {
      return await GetIntervalAsync(archive).ConfigureAwait(false);
    }

    ArchiveValueType IArchiveDataHandler.GetValueType(string dataPointName)
    {
      // Every data point is treated as a difference value, whatever name is passed.
      return ArchiveValueType.Difference;
    }

    bool IArchiveDataHandler.IsArchiveDataPoint(IParameterSetItem item)
    {
      return IsArchiveDataPoint(item);
    }

    private static bool IsArchiveDataPoint(IParameterSetItem item)
    {
      // The match is ordinal and so case-sensitive: "ea_import" is not an archive point. A null
      // item is rejected before its name is read.
      return item != null && ((IEnumerable<string>) _additionalArchiveDataPointNames).Contains(item.Name, (IEqualityComparer<string>) StringComparer.Ordinal);
    }

    public ArchiveDataHandler()
    {
    }
  }
}
