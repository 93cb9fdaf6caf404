/*
 * Builds Modbus register telegrams from data-point addresses. CreateAsync resolves each address's
 * device and groups by Modbus device address, category, selector address and selector id. Within
 * each group, taken in register-address order, it packs ranges into telegrams whose span stays
 * within half the allowed data bytes, at two bytes per register. CreateOneByOneTelegramsAsync
 * instead makes one telegram per distinct data point, and the params constructor concatenates the
 * telegrams of several accessors in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
  [System.Diagnostics.DebuggerDisplay("Count={_telegrams.Count}")]
  public class ModbusRegisterAccessor
  {
    private static readonly DataPointAddressNameComparer _dataPointAddressNameComparer =
      new DataPointAddressNameComparer();

    private readonly List<ModbusRegisterTelegram> _telegrams;

    public ModbusRegisterAccessor()
    {
      _telegrams = new List<ModbusRegisterTelegram>();
    }

    public ModbusRegisterAccessor(params ModbusRegisterAccessor[] accessors)
    {
      // Pre-sizes the list to the combined telegram count, then copies them in accessor order.
      _telegrams = new List<ModbusRegisterTelegram>(accessors.Aggregate(0, (v, a) => v + a._telegrams.Count));
      _telegrams.AddRange(accessors.SelectMany(x => x._telegrams));
    }

    public IEnumerable<ModbusRegisterTelegram> Telegrams => _telegrams;

    public static async Task<ModbusRegisterAccessor> CreateAsync(IEnumerable<IDataPointAddress> addresses,
      int? maxDataLengthInBytes = null)
    {
      // With the default 252 data bytes this leaves 248, so a telegram spans at most 124
      // registers.
      var maxTelegramLength = (maxDataLengthInBytes ?? 252)
        - 2 /* SelectorAddress: Byte + Length: Byte*/
        - 2 /* Exception response */;

      var accessor = new ModbusRegisterAccessor();

      // Drops null addresses and those whose register address or count is not above zero, then
      // sorts and resolves device addresses concurrently; Task.WhenAll returns results in the
      // sorted order.
      foreach (var g in (await Task.WhenAll(addresses.Where(x => x != null && x.RegisterAddress > 0 &&
                                                                 x.RegisterCount > 0)
          .OrderBy(x => x.RegisterAddress)
          .Select(async x =>
          {
            var deviceAdddress = await x.GetDeviceAddressAsync().ConfigureAwait(false);
            return (dataPointAddress: x, deviceAddress: deviceAdddress);
          })).ConfigureAwait(false))
        .GroupBy(x => $"{x.deviceAddress.ToModbusAddress()}"
                      + $".{x.dataPointAddress.Category}"
                      + $".{x.dataPointAddress.SelectorAddress}"
                      + $".{x.dataPointAddress.SelectorId}"))
      {
        var dataPoints = new HashSet<IDataPointAddress>(_dataPointAddressNameComparer);

        // UInt16.MaxValue marks that no data point has been taken yet; the check after the loop
        // relies on it.
        var start = UInt16.MaxValue;
        UInt16 end = 0;
        byte modbusAddress = 0;
        UInt16 selectorAddress = 0;
        UInt16 selectorId = 0;

        foreach (var t in g)
        {
          // These are equal across the group because they are part of its key, so the last values
          // serve for every telegram of the group.
          modbusAddress = t.deviceAddress.ToModbusAddress();
          selectorAddress = t.dataPointAddress.SelectorAddress;
          selectorId = t.dataPointAddress.SelectorId;

          if (t.dataPointAddress.RegisterAddress < start)
          {
            start = t.dataPointAddress.RegisterAddress;
          }

          // Exclusive end; e.g. register 10 with count 4 gives 14.
          var dataPointEnd = (UInt16)(t.dataPointAddress.RegisterAddress + t.dataPointAddress.RegisterCount);

          if (dataPointEnd > end)
          {
            //  Is additional length within max length
            if ((ushort)(dataPointEnd - start) <= maxTelegramLength / 2)
            {
              end = dataPointEnd;
              dataPoints.Add(t.dataPointAddress);
            }
            else
            {
              // Flushes the pending telegram before the current data point opens a new range from
              // its own address.
              if (dataPoints.Count > 0)
              {
                accessor._telegrams.Add(new ModbusRegisterTelegram(dataPoints, modbusAddress, start,
                  (ushort)(end - start), selectorAddress, selectorId));
              }

              start = t.dataPointAddress.RegisterAddress;
              end = dataPointEnd;
              dataPoints = new HashSet<IDataPointAddress>(_dataPointAddressNameComparer) {t.dataPointAddress};
            }
          }
          else if (!dataPoints.Contains(t.dataPointAddress))
          {
            // A data point within the current range adds no registers; the set's comparer keeps
            // duplicates out.
            dataPoints.Add(t.dataPointAddress);
          }
        }

        // Emits the group's last open range.
        if (start != UInt16.MaxValue)
        {
          accessor._telegrams.Add(new ModbusRegisterTelegram(dataPoints, modbusAddress, start, (UInt16)(end - start),
            selectorAddress, selectorId));
        }
      }

      return accessor;
    }

    public static async Task<ModbusRegisterAccessor> CreateOneByOneTelegramsAsync(IEnumerable<IDataPointAddress> addresses)
    {
      var accessor = new ModbusRegisterAccessor();

      // The same comparer removes duplicates; each lazily created task is awaited before the next
      // is enumerated, so devices are resolved one after another.
      foreach (var task in addresses.Distinct(_dataPointAddressNameComparer).Select(async x =>
      {
        var deviceAdddress = await x.GetDeviceAddressAsync().ConfigureAwait(false);
        return (DataPointAddress: x, DeviceAddress: deviceAdddress);
      }))
      {
        var g = await task.ConfigureAwait(false);
        // Covers exactly one data point's registers, with no length limit applied.
        accessor._telegrams.Add(new ModbusRegisterTelegram(new[] {g.DataPointAddress}, g.DeviceAddress.ToModbusAddress(),
          g.DataPointAddress.RegisterAddress, g.DataPointAddress.RegisterCount, g.DataPointAddress.SelectorAddress, g.DataPointAddress.SelectorId));
      }

      return accessor;
    }
  }

  [System.Diagnostics.DebuggerDisplay("{RegisterAddress},{RegisterCount}")]
  public class ModbusRegisterTelegram
  {
    public IReadOnlyCollection<IDataPointAddress> DataPoints { get; }

    public UInt16 RegisterAddress { get; }

    public UInt16 RegisterCount { get; }

    public UInt16 SelectorAddress { get; }

    public UInt16 SelectorId { get; }

    public byte ModbusAddress { get; }

    /// <summary>
    /// Stores the given collection itself rather than a copy.
    /// </summary>
    public ModbusRegisterTelegram(IReadOnlyCollection<IDataPointAddress> dps, byte modbusAddress,
      ushort registerAddress, int registerCount, ushort selectorAddress = 0, ushort selectorId = 0)
    {
      DataPoints = dps;
      ModbusAddress = modbusAddress;
      RegisterAddress = registerAddress;
      RegisterCount = (ushort)registerCount;
      SelectorAddress = selectorAddress;
      SelectorId = selectorId;
    }
  }
}
