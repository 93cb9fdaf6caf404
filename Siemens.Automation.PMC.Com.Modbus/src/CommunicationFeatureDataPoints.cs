/*
 * Reads and writes Modbus data points through a communication channel that must expose
 * ICommunicationModbus. Reads are split into file-record telegrams and holding-register telegrams.
 * Each telegram's data points are crossed off per-subscription pending sets, and a subscription is
 * pushed to the observer once its set is empty. Writes convert each value to bytes. Compound
 * elements that share a register address are merged into one buffer for their parent data point;
 * when the elements do not fully cover the parent's bytes, the parent's current value is read
 * first. The protected virtual hooks let derived classes change how telegrams are built and how
 * registers are read or written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;
using System.Reactive.Threading.Tasks;

namespace Siemens.Automation.PMC.Com.Modbus
{
  public class CommunicationFeatureDataPoints : ICommunicationFeatureDataPoints
  {
    private static readonly ILog _logger = Log.GetLogger(typeof(CommunicationFeatureDataPoints), "");
    public IDevice Device { get; }
    /// <summary>
    /// Passed into every ModbusRegisterValues this class creates, together with the time zone
    /// below.
    /// </summary>
    protected IModbusStructureFactory StructureFactory { get; }
    private readonly ISystemTimeZone _systemTimeZone;

    public CommunicationFeatureDataPoints(IDevice device, IModbusStructureFactory structureFactory, ISystemTimeZone systemTimeZone)
    {
      Device = device;
      StructureFactory = structureFactory;
      _systemTimeZone = systemTimeZone;
    }

    async Task<IDataPointValues> ICommunicationFeatureDataPoints.ReadDataPointsAsync(ICommunication communication, IEnumerable<IDataPointAddress> dataPointAddresses, CancellationToken token)
    {
      // make it thread-safe
      var dataPointAddressesArray = dataPointAddresses.ToArray();
      // Wraps the addresses as one subscription whose parameter is default, so the null-token
      // check in IsCanceled treats it as never canceled. FirstOrDefaultAsync takes that
      // subscription's single emission, which comes either when all its data points are read or
      // from the leftover pass after both read phases.
      var dataPointValues = await ((ICommunicationFeatureDataPoints)this).WhenDataPointsRead(communication, new (IEnumerable<IDataPointAddress>, ICancelable?)[] { (dataPointAddressesArray, default) }).FirstOrDefaultAsync().ToTask(token).ConfigureAwait(continueOnCapturedContext: false);
      return dataPointValues.values;
    }

    IObservable<(IDataPointAddress dataPointAddress, T value)> ICommunicationFeatureDataPoints.WhenDataPointRead<T>(ICommunication communication, params IDataPointAddress[] dataPointAddresses)
    {
      // Resolved once per WhenDataPointRead call, so a channel without Modbus support throws here,
      // before anything subscribes.
      var modbus = GetCommunication(communication);
      var obs = Observable.Create<(IDataPointAddress dpAddress, T value)>(WhenRead);
      return obs;

      // Reads the telegrams one at a time. Data points are emitted in the order of
      // dataPointAddresses, and a data point is emitted only after it and every earlier one have a
      // value. For each subscription, the returned CancellationTokenSource acts as the disposable.
      async Task<IDisposable> WhenRead(IObserver<(IDataPointAddress dpAddress, T value)> o)
      {
        var tcs = new CancellationTokenSource();
        var values = new ModbusRegisterValues(StructureFactory, _systemTimeZone, dataPointAddresses);
        var valuesTmp = (IDataPointValues)values;
        var telegrams = await GetReadRegisterTelegramsAsync(dataPointAddresses).ConfigureAwait(continueOnCapturedContext: false);
        int dpIndex = 0;
        foreach (var telegram in telegrams)
        {
          // The selector register is written before the read by ReadHoldingRegisterAddressAsync<T>,
          // and the selector fields are recorded with the values.
          var bytes = await ReadHoldingRegisterAddressAsync<ICancelable>(modbus, telegram, tcs.Token).ConfigureAwait(continueOnCapturedContext: false);

          // A null read result is replaced by zero bytes, two per register. For example,
          // RegisterCount 4 gives 8 zero bytes, so the later HasValue checks can still succeed for
          // that telegram's data points.
          values.Add(telegram.RegisterAddress, telegram.SelectorAddress, telegram.SelectorId, bytes ?? new BigEndianByteArray(telegram.RegisterCount * 2));

          // Resumes at dpIndex where the previous telegram stopped. The loop stops at the first
          // data point that still has no value, which keeps the output in order.
          while (dpIndex < dataPointAddresses.Length)
          {
            if (!valuesTmp.HasValue(dataPointAddresses[dpIndex].Name))
            {
              break;
            }
            // A data point whose structure converts to null is skipped but still counted, so the
            // loop moves on to the next one.
            if (valuesTmp.GetStructure<T>(dataPointAddresses[dpIndex].Name) is { } v)
            {
              o.OnNext((dataPointAddresses[dpIndex], v));
            }
            dpIndex++;
          }
        }

        o.OnCompleted();
        return tcs;
      }
    }

    IObservable<(IDataPointValues values, T parameter)> ICommunicationFeatureDataPoints.WhenDataPointsRead<T>(ICommunication communication, IEnumerable<(IEnumerable<IDataPointAddress> dataPointAddresses, T parameter)> data)
    {
      // Everything runs inside the subscribe function, so each subscription builds its own maps
      // and repeats the whole read.
      return Observable.Create(
                              async (IObserver<(IDataPointValues values, T subscription)> observer) =>
                              {
                                var tcs = new CancellationTokenSource();
                                var modbus = GetCommunication(communication);
                                // Maps a data point name to every subscription that asked for it.
                                // UpdateSubscriptions uses this to find which pending sets a
                                // finished telegram affects.
                                var dpToSubscriptions = new Dictionary<string, HashSet<(IEnumerable<IDataPointAddress> dpAddresses, T subscriptionToken)>>();
                                // Maps each subscription (the address sequence plus the caller's
                                // parameter) to the names it is still waiting for. Dictionary.Add
                                // throws if the same pair appears twice in data.
                                var subscriptionToDPs = new Dictionary<(IEnumerable<IDataPointAddress> dpAddresses, T subscriptionToken), HashSet<string>>();
                                var readFileRecordAddresses = new List<IDataPointAddress>(32);
                                var holdingRegisterAddresses = new List<IDataPointAddress>(32);

                                foreach (var (dpAddresses, subscription) in data)
                                {
                                  var pendingItems = new HashSet<string>();
                                  subscriptionToDPs.Add((dpAddresses, subscription), pendingItems);
                                  // Data points with no registers are never added as pending, so
                                  // they cannot hold back a subscription.
                                  foreach (var dpAddress in dpAddresses.Where(x => x.RegisterCount > 0))
                                  {
                                    pendingItems.Add(dpAddress.Name);
                                    if (!dpToSubscriptions.TryGetValue(dpAddress.Name, out var subscriptions))
                                    {
                                      subscriptions = new HashSet<(IEnumerable<IDataPointAddress> dpAddresses, T subscriptionToken)>();
                                      dpToSubscriptions.Add(dpAddress.Name, subscriptions);
                                    }
                                    if (!subscriptions.Contains((dpAddresses, subscription)))
                                    {
                                      subscriptions.Add((dpAddresses, subscription));
                                    }

                                    // Any data point that supports ReadFileRecord goes to the
                                    // file-record phase, even if it also supports other function
                                    // codes; all others are read as holding registers.
                                    if (dpAddress.SupportedFunctionCode.IsAnySet(FunctionCode.ReadFileRecord))
                                    {
                                      readFileRecordAddresses.Add(dpAddress);
                                    }
                                    else
                                    {
                                      holdingRegisterAddresses.Add(dpAddress);
                                    }
                                  }
                                }

                                // read file record start
                                ModbusRegisterValues? readFileRecordValues = null;
                                if (readFileRecordAddresses.Count > 0)
                                {
                                  // The file-record phase runs first, so its values exist when the
                                  // register phase combines them with its own.
                                  readFileRecordValues = await ReadFileRecordValuesAsync(modbus, readFileRecordAddresses, dpToSubscriptions, subscriptionToDPs, observer, tcs.Token).ConfigureAwait(continueOnCapturedContext: false);
                                }
                                // read file record end

                                ModbusRegisterValues? readRegisterValues = null;
                                if (holdingRegisterAddresses.Count > 0)
                                {
                                  readRegisterValues = await ReadHoldingRegisterAddressAsync(modbus, readFileRecordValues, holdingRegisterAddresses, dpToSubscriptions, subscriptionToDPs, observer, tcs.Token).ConfigureAwait(continueOnCapturedContext: false);
                                }

                                // Notified subscriptions were removed from subscriptionToDPs, so
                                // only subscriptions with data points still pending reach this
                                // loop. Each one still receives whatever both phases produced.
                                foreach (var missingValues in subscriptionToDPs.Where(x => x.Value.Count > 0))
                                {
                                  _logger.Warn($"Not all DPs have been read {missingValues.Value.ToString(",")}");
                                  var combinedValues = new DataPointValuesComposite();
                                  if (readFileRecordValues != null)
                                  {
                                    combinedValues.Add(readFileRecordValues);
                                  }

                                  if (readRegisterValues != null)
                                  {
                                    combinedValues.Add(readRegisterValues);
                                  }

                                  observer.OnNext((combinedValues, missingValues.Key.subscriptionToken)); // to get access even if not all values are read
                                }

                                observer.OnCompleted();
                                return tcs;
                              });
    }

    async Task ICommunicationFeatureDataPoints.WriteDataPointAsync<T>(ICommunication communication, IDataPointAddress dataPointAddress, T value, CancellationToken token)
    {
      var modbus = GetCommunication(communication);
      // A fresh converter per call; for single writes no read of the current value is made.
      var bytes = GetBytesToWrite(new ModbusByteArrayConverter(), dataPointAddress, value);
      await WriteRegisterAsync(modbus, dataPointAddress, bytes, token).ConfigureAwait(continueOnCapturedContext: false);
    }

    async Task ICommunicationFeatureDataPoints.WriteDataPointsAsync(ICommunication communication, IReadOnlyCollection<(IDataPointAddress dataPointAddress, object value)> data, IProgress<IDataPointAddress> progress, CancellationToken token)
    {
      var modbus = GetCommunication(communication);
      var converter = new ModbusByteArrayConverter();

      var dataToWrite = new List<(IDataPointAddress dpAddress, byte[] bytes)>(data.CountForReserve());
      List<(IDataPointAddress dpAddress, object value)>? compoundElementsToWrite = null;
      foreach (var d in data)
      {
        // Compound elements are held back so that elements sharing a parent can be merged into one
        // write.
        if (d.dataPointAddress.IsCompoundBits() || d.dataPointAddress.IsCompoundBytes())
        {
          compoundElementsToWrite ??= new List<(IDataPointAddress dpAddress, object value)>(data.CountForReserve());
          compoundElementsToWrite.Add(d);
        }
        else
        {
          var itemBytes = GetBytesToWrite(converter, d.dataPointAddress, d.value);
          dataToWrite.Add((d.dataPointAddress, itemBytes));
        }
      }

      if (compoundElementsToWrite != null)
      {
        var missingDataPointsToRead = new HashSet<IDataPointAddress>();
        // Groups by RegisterAddress, so all elements of one parent data point are checked
        // together.
        foreach (var orderedCompounds in compoundElementsToWrite.GroupBy(x => x.dpAddress.RegisterAddress))
        {
          var byteCount = 0;
          // The bytes count as fully covered only if the elements, ordered by offset, join with no
          // gaps, reach the end of the data point and none of them is a bit field. For example, offsets 0 and 2 with 2 bytes each
          // join up, so no read is needed. Offsets 0 and 4 leave a gap, so the current value is
          // read first to keep the uncovered bytes.
          foreach (var c in orderedCompounds.OrderBy(x => x.dpAddress.GetByteOffset()))
          {
            // A bit field changes only part of a byte, so the parent is always read first to keep
            // the other bits.
            if (c.dpAddress.IsCompoundBits())
            {
              missingDataPointsToRead.Add(c.dpAddress.GetDataPoint());
              break;
            }

            var offset = c.dpAddress.GetByteOffset();
            if (byteCount != offset)
            {
              missingDataPointsToRead.Add(c.dpAddress.GetDataPoint());
              break;
            }

            byteCount += c.dpAddress.GetByteCount();
          }

          // Example: a parent of 8 bytes with elements at offsets 0 and 2, each 2 bytes long, ends
          // with byteCount 4. That is less than 8, so the parent is read. After an early break
          // byteCount is also short, and the parent may be added again; the HashSet keeps one
          // entry for equal addresses.
          var parentDataPoint = orderedCompounds.First().dpAddress.GetDataPoint();
          if (byteCount < parentDataPoint.GetByteCount())
          {
            missingDataPointsToRead.Add(parentDataPoint);
          }
        }

        IDataPointValues? dataPointValues = null;
        if (missingDataPointsToRead.Count > 0)
        {
          // Uses a single batched read for all parents that need their current bytes, before any
          // compound value is merged.
          dataPointValues = await ((ICommunicationFeatureDataPoints)this).ReadDataPointsAsync(communication, missingDataPointsToRead, token).ConfigureAwait(continueOnCapturedContext: false);
        }
        foreach (var orderedCompounds in compoundElementsToWrite.GroupBy(x => x.dpAddress.RegisterAddress))
        {
          IDataPointAddress? dp = null;
          byte[]? bytes = null;
          foreach (var c in orderedCompounds.OrderBy(x => x.dpAddress.GetByteOffset()))
          {
            dp ??= c.dpAddress.GetDataPoint();
            // The buffer is set once per group: the parent's current bytes if they were read and
            // convert to byte[], otherwise zeros of the parent's length. Each element then
            // overwrites only its own range.
            bytes ??= dataPointValues?.GetStructure<byte[]>(dp) ?? new byte[dp.GetByteCount()];
            var itemBytes = GetBytesToWrite(converter, c.dpAddress, c.value);
            if (c.dpAddress.IsCompoundBits())
            {
              // Copies only BitCount bits, starting at BitOffset within the element's byte offset,
              // so the surrounding bits in the buffer stay as read.
              BigEndianByteArray.CopyBits(itemBytes, 0, c.dpAddress.BitOffset, bytes, c.dpAddress.GetByteOffset(), c.dpAddress.BitOffset, itemBytes.Length, c.dpAddress.BitCount);
            }
            else
            {
              var offset = c.dpAddress.GetByteOffset();
              Array.Copy(itemBytes, 0, bytes, offset, itemBytes.Length);
            }
          }

          // The whole parent is written with the merged buffer, not the single elements. dp and
          // bytes are set because every group has at least one element.
          dataToWrite.Add((dp!, bytes!));
        }
      }

      // Non-compound writes come first, then one write per compound parent. Progress is reported
      // after each write finishes, and for compounds it reports the parent address.
      foreach (var dataPoint in dataToWrite)
      {
        await WriteRegisterAsync(modbus, dataPoint.dpAddress, dataPoint.bytes, token).ConfigureAwait(continueOnCapturedContext: false);
        progress?.Report(dataPoint.dpAddress);
      }
    }

    /// <summary>
    /// Returns no configuration by default. The value is passed both to telegram building and to
    /// ReadFileRecordAsync.
    /// </summary>
    protected virtual IReadFileRecordConfiguration? GetReadFileRecordConfiguration()
    {
      return null;
    }

    protected virtual async Task<IReadOnlyCollection<ModbusFileRecordTelegram>> GetReadFileRecordTelegrams(IReadOnlyCollection<IDataPointAddress> readFileRecordAddresses, IReadFileRecordConfiguration? configuration)
    {
      var accessor = await ModbusFileRecordAccessor.CreateAsync(readFileRecordAddresses, configuration).ConfigureAwait(continueOnCapturedContext: false);
      return accessor.Telegrams;
    }

    /// <summary>
    /// Builds holding-register telegrams for the given addresses. Both read paths call this, so an
    /// override changes how they split their reads.
    /// </summary>
    protected virtual async Task<IEnumerable<ModbusRegisterTelegram>> GetReadRegisterTelegramsAsync(IReadOnlyCollection<IDataPointAddress> readHoldingRegisterAddresses)
    {
      var accessor = await ModbusRegisterAccessor.CreateAsync(readHoldingRegisterAddresses).ConfigureAwait(continueOnCapturedContext: false);
      return accessor.Telegrams;
    }

    protected virtual async Task<BigEndianByteArray?> ReadHoldingRegisterAddressAsync<T>(ICommunicationModbus modbus, ModbusRegisterTelegram telegram, CancellationToken token)
        where T : ICancelable
    {
      // A selector address of 0 means no selector. Otherwise SelectorId is written as big-endian
      // bytes, and that write completes before the read is issued.
      if (telegram.SelectorAddress != 0)
      {
        var bytes = BigEndianConverter.GetBytes(telegram.SelectorId).ToArray();
        await modbus.WriteSingleRegisterAsync(telegram.ModbusAddress, telegram.SelectorAddress, bytes, token).ConfigureAwait(continueOnCapturedContext: false);
      }

      return await modbus.ReadHoldingRegistersAsync(telegram.ModbusAddress, telegram.RegisterAddress, telegram.RegisterCount, token).ConfigureAwait(continueOnCapturedContext: false);
    }

    protected virtual async Task WriteRegisterAsync(ICommunicationModbus modbus, IDataPointAddress dataPointAddress, byte[] bytes, CancellationToken token)
    {
      // One register uses the single-register write; any other count uses the multiple-register
      // write with RegisterCount. The device address is looked up asynchronously on every call.
      if (dataPointAddress.RegisterCount == 1)
      {
        await modbus.WriteSingleRegisterAsync(await dataPointAddress.GetModbusAddressAsync().ConfigureAwait(continueOnCapturedContext: false), dataPointAddress.RegisterAddress, bytes, token).ConfigureAwait(continueOnCapturedContext: false);
      }
      else
      {
        await modbus.WriteMultipleRegistersAsync(await dataPointAddress.GetModbusAddressAsync().ConfigureAwait(continueOnCapturedContext: false), dataPointAddress.RegisterAddress, dataPointAddress.RegisterCount, bytes, token).ConfigureAwait(continueOnCapturedContext: false);
      }
    }

    /// <summary>
    /// The converter is reused across items. Address, Format and Value are all set again before
    /// each conversion, so no value from the previous item is used. Convert.ChangeType hands the
    /// conversion to the converter itself.
    /// </summary>
    private static byte[] GetBytesToWrite(ModbusByteArrayConverter converter, IDataPointAddress address, object value)
    {
      converter.Address = address;
      converter.Format = address.GetValueFormat();
      converter.Value = value;
      return (byte[])Convert.ChangeType(converter, typeof(byte[]));
    }

    private static ICommunicationModbus GetCommunication(ICommunication communication)
    {
      // A service registered on the channel comes before the channel itself implementing
      // ICommunicationModbus.
      var modbus = communication.GetService<ICommunicationModbus>() ?? communication as ICommunicationModbus;
      if (modbus == null)
      {
        throw new NotSupportedException("Modbus communication channel is not supported!");
      }

      return modbus;
    }

    private static bool IsCanceled<T>(IReadOnlyCollection<IDataPointAddress> telegramDataPoints, IReadOnlyDictionary<string, HashSet<(IEnumerable<IDataPointAddress> dpAddresses, T subscriptionToken)>> dpToSubscriptions)
        where T : ICancelable
    {
      // True only when every subscription of every data point in the telegram has a non-null token
      // reporting canceled. Example: if two subscriptions share a data point and only one is
      // canceled, the telegram is still read. With no matching subscriptions, All returns true.
      return telegramDataPoints.Select(x => dpToSubscriptions.TryGetValue(x.Name, out var subscriptions) ? subscriptions : null)
                               .Where(x => x != null)
                               .SelectMany(x => x)
                               .All(x => x.subscriptionToken?.IsCanceled ?? false);
    }

    private async Task<ModbusRegisterValues> ReadFileRecordValuesAsync<T>(ICommunicationModbus modbus, IReadOnlyCollection<IDataPointAddress> readFileRecordAddresses, IReadOnlyDictionary<string, HashSet<(IEnumerable<IDataPointAddress> dpAddresses, T subscriptionToken)>> dpToSubscriptions, IDictionary<(IEnumerable<IDataPointAddress> dpAddresses, T subscriptionToken), HashSet<string>> subscriptionToDPs, IObserver<(IDataPointValues values, T subscriptionToken)> observer, CancellationToken token)
        where T : ICancelable
    {
      var readFileRecordValues = new ModbusRegisterValues(StructureFactory, _systemTimeZone, readFileRecordAddresses);
      var configuration = GetReadFileRecordConfiguration();
      var telegrams = await GetReadFileRecordTelegrams(readFileRecordAddresses, configuration).ConfigureAwait(continueOnCapturedContext: false);
      foreach (var telegram in telegrams)
      {
        // Cancellation is checked before each telegram, so the telegram in progress finishes and
        // the exception ends the sequence.
        token.ThrowIfCancellationRequested();
        if (IsCanceled(telegram.DataPoints, dpToSubscriptions))
        {
          if (_logger.IsWarnEnabled)
          {
            _logger.Info($"Cancelled reading file record datapoints '{telegram.DataPoints.Select(x => x.Name).ToString(";")}'");
          }

          // Skipped data points are still crossed off so pending sets can empty. This branch does
          // not notify; a later telegram's notify or the leftover pass emits those subscriptions.
          UpdateSubscriptions(dpToSubscriptions, subscriptionToDPs, telegram.DataPoints);
        }
        else
        {
          var subRequests = telegram.SubRequests.ToArray();
          BigEndianByteArray[]? result = null;
          try
          {
            // A ModbusException is only logged and leaves result null, so the loop below still
            // records every sub-request and the subscriptions still complete.
            result = await modbus.ReadFileRecordAsync(telegram.ModbusAddress, subRequests, configuration, token).ConfigureAwait(continueOnCapturedContext: false);
          }
          catch (ModbusException e)
          {
            if (_logger.IsWarnEnabled)
            {
              _logger.Warn($"Could not read file record datapoints '{telegram.DataPoints.Select(x => x.Name).ToString(";")}': {e.Message}");
            }
          }

          for (var i = 0; i < subRequests.Length; i++)
          {
            var subRequest = subRequests[i];
            // Each sub-request's answer is stored by position, i, matching the order of
            // subRequests.
            readFileRecordValues.Add(subRequest.RecordNumber, subRequest.FileNumber, default, result.Get(i, null));
          }

          UpdateSubscriptions(dpToSubscriptions, subscriptionToDPs, telegram.DataPoints);
          // No file-record values exist before this phase, so null is passed and NotifyObservers
          // emits only the file-record values.
          NotifyObservers(subscriptionToDPs, null!, readFileRecordValues, observer);
        }
      }

      return readFileRecordValues;
    }

    /// <summary>
    /// Mirrors the file-record phase for holding registers. readFileRecordValues is carried in so
    /// notified subscriptions see both sets.
    /// </summary>
    private async Task<ModbusRegisterValues> ReadHoldingRegisterAddressAsync<T>(ICommunicationModbus modbus, ModbusRegisterValues? readFileRecordValues, IReadOnlyCollection<IDataPointAddress> readHoldingRegisterAddresses, IReadOnlyDictionary<string, HashSet<(IEnumerable<IDataPointAddress> dpAddresses, T subscriptionToken)>> dpToSubscriptions, IDictionary<(IEnumerable<IDataPointAddress> dpAddresses, T subscriptionToken), HashSet<string>> subscriptionToDPs, IObserver<(IDataPointValues values, T subscriptionToken)> observer, CancellationToken token) where T : ICancelable
    {
      var readRegisterValues = new ModbusRegisterValues(StructureFactory, _systemTimeZone, readHoldingRegisterAddresses);
      var telegrams = await GetReadRegisterTelegramsAsync(readHoldingRegisterAddresses).ConfigureAwait(continueOnCapturedContext: false);
      foreach (var telegram in telegrams)
      {
        token.ThrowIfCancellationRequested();
        if (IsCanceled(telegram.DataPoints, dpToSubscriptions))
        {
          if (_logger.IsInfoEnabled)
          {
            _logger.Info($"Cancelled reading datapoints '{telegram.DataPoints.Select(x => x.Name).ToString(";")}'");
          }

          UpdateSubscriptions(dpToSubscriptions, subscriptionToDPs, telegram.DataPoints);
        }
        else
        {
          BigEndianByteArray? result = null;
          try
          {
            // Calls the protected virtual overload, so any selector write and override apply here
            // as well.
            result = await ReadHoldingRegisterAddressAsync<T>(modbus, telegram, token);
          }
          catch (ModbusException e)
          {
            if (_logger.IsWarnEnabled)
            {
              _logger.Warn($"Could not read datapoints '{telegram.DataPoints.Select(x => x.Name).ToString(";")}': {e.Message}");
            }
          }

          // Recorded even when the read failed (result null), keyed by register address and
          // selector, so it cannot be mixed up with another selector at the same address.
          readRegisterValues.Add(telegram.RegisterAddress, telegram.SelectorAddress, telegram.SelectorId, result);

          UpdateSubscriptions(dpToSubscriptions, subscriptionToDPs, telegram.DataPoints);
          // readFileRecordValues is null when there were no file-record addresses; NotifyObservers
          // then passes only the register values.
          NotifyObservers(subscriptionToDPs, readFileRecordValues!, readRegisterValues, observer);
        }
      }

      return readRegisterValues;
    }

    private static void NotifyObservers<T>(IDictionary<(IEnumerable<IDataPointAddress> dpAddresses, T subscriptionToken), HashSet<string>> subscriptionToDPs, IDataPointValues values1, IDataPointValues values2, IObserver<(IDataPointValues values, T subscriptionToken)> observer)
    {
      var combinedValues = (IDataPointValues?) null;
      // ToArray takes a snapshot because entries are removed below, and removing from a Dictionary
      // while enumerating it throws.
      foreach (var notifyItem in subscriptionToDPs.Where(x => x.Value.Count == 0).Select(x => x.Key).ToArray())
      {
        // The combined values are built once per call and shared by every subscription notified in
        // the same call.
        if (combinedValues == null)
        {
          if (values1 == null)
          {
            combinedValues = values2;
          }
          else
          {
            var composite = new DataPointValuesComposite();
            composite.Add(values1);
            composite.Add(values2);
            combinedValues = composite;
          }
        }

        // Removed before OnNext so the subscription cannot be notified again by a later telegram
        // or by the leftover pass.
        subscriptionToDPs.Remove(notifyItem);
        observer.OnNext((combinedValues, notifyItem.Item2));
      }
    }

    private static void UpdateSubscriptions<T>(IReadOnlyDictionary<string, HashSet<(IEnumerable<IDataPointAddress> dpAddresses, T subscriptionToken)>> dpToSubscriptions, IDictionary<(IEnumerable<IDataPointAddress> dpAddresses, T subscriptionToken), HashSet<string>> subscriptionToDPs, IEnumerable<IDataPointAddress> telegramDataPoints)
    {
      foreach (var dataPoint in telegramDataPoints)
      {
        // The indexer expects each telegram data point to have been registered by name while the
        // maps were built.
        foreach (var subscriptionItem in dpToSubscriptions[dataPoint.Name])
        {
          // A missing key means the subscription was already notified and removed, which is the
          // case that gets logged.
          if (subscriptionToDPs.TryGetValue(subscriptionItem, out var dataPoints))
          {
            dataPoints.Remove(dataPoint.Name);
          }
          else
          {
            _logger.Warn($"Duplicate subscription found: '{dataPoint.Name}'");
          }
        }
      }
    }
  }
}
