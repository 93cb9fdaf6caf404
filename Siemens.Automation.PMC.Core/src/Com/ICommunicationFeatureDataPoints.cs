/*
 * Reads and writes data points, with each call taking the ICommunication to use. Reads come either
 * as a one-shot task or as observables. Writes come singly or as a batch with progress.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com {
  public interface ICommunicationFeatureDataPoints : ICommunicationFeature {
    Task<IDataPointValues> ReadDataPointsAsync(ICommunication communication, IEnumerable<IDataPointAddress> dataPointAddresses, CancellationToken token = default);

    /// <summary>
    /// T must be a reference type, and each emitted pair ties a value to the address it was read
    /// from.
    /// </summary>
    IObservable<(IDataPointAddress dataPointAddress, T value)> WhenDataPointRead<T>(ICommunication communication, params IDataPointAddress[] dataPointAddresses) where T : class;
    /// <summary>
    /// Each group of addresses carries a cancelable parameter, and that parameter is emitted again
    /// together with the values read for the group.
    /// </summary>
    IObservable<(IDataPointValues values, T parameter)> WhenDataPointsRead<T>(ICommunication communication, IEnumerable<(IEnumerable<IDataPointAddress> dataPointAddresses, T parameter)> data) where T : ICancelable;
    Task WriteDataPointAsync<T>(ICommunication communication, IDataPointAddress dataPointAddress, T value, CancellationToken token) where T : class, IConvertible;
    /// <summary>
    /// The batch is a read-only collection, so its size is known before writing starts, and
    /// progress is reported per address.
    /// </summary>
    Task WriteDataPointsAsync(ICommunication communication, IReadOnlyCollection<(IDataPointAddress dataPointAddress, object value)> data, IProgress<IDataPointAddress> progress, CancellationToken token);
  }
}
